/*
 * Fetches the signed-in user's herd list. It takes the access token held by the authorization
 * service, sends a bearer GET to the herds endpoint through OAuth2Client, and deserializes the
 * JSON body into herd records.
 */
using System.Collections.Generic;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.WebService.DTO;
using Newtonsoft.Json;

namespace DORVIREN.MINDASuite.Core.WebService
{
	/// <summary>
	/// Calls the MINDA web API with the signed-in user's access token.
	/// </summary>
	public class MindaAPIService : IMindaAPIService
	{
		protected OAuth2Client _oAuth2Client;
		protected IMindaAuthorizationService _mindaAuthorizationService;

		public MindaAPIService(OAuth2Client oAuthClient, IMindaAuthorizationService mindaAuthorizationService)
		{
			_oAuth2Client = oAuthClient;
			_mindaAuthorizationService = mindaAuthorizationService;
		}

		public IEnumerable<HerdDTO> GetUserHerds()
		{
			string accessToken = _mindaAuthorizationService.GetAccessToken();
			// The version segment is fixed at 0, giving
			// {MINDA_API_URL}/services/itoperations.mobile/v0/herds.
			string url = string.Format("{0}/services/itoperations.mobile/v{1}/herds", AppConstants.MINDA_API_URL, "0");
			string json = _oAuth2Client.GetRequest(url, accessToken);

			var herds = JsonConvert.DeserializeObject<List<HerdDTO>>(json);
			// A body of JSON null deserializes to null, so callers get an empty list instead.
			return herds ?? new List<HerdDTO>();
		}
	}
}
