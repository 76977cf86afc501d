/*
 * Fetches a herd's animals from the remote API. A fresh access token is obtained, the herd's
 * animal URL is built and requested through the inherited OAuth2 client, and the JSON reply is
 * deserialized into a herd whose animal list is returned. The base service supplies the client and
 * the authorization service passed to the constructor.
 */
using System;
using System.Collections.Generic;
using DORVIREN.MINDALookup.Core.WebService.DTO;
using DORVIREN.MINDALookup.Core.Domain.Model;
using Newtonsoft.Json;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.WebService;

namespace DORVIREN.MINDALookup.Core.WebService
{
    public class MindaLookupAPIService : MindaAPIService, IMindaLookupAPIService
    {
        /// <summary>
        /// The Tag used for logging in this service
        /// </summary>
        private readonly string TAG = String.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG,
            "MINDALookupAPIService");

        #region ctor(s)

        public MindaLookupAPIService(OAuth2Client oAuthClient, IMindaAuthorizationService mindaAuthorizationService) :
            base(oAuthClient, mindaAuthorizationService)
        {
        }

        #endregion

        #region helpers

        /// <summary>
        /// Returns the raw response body; for base URL B and herd 123 the request goes to
        /// B/services/itoperations.mobile/v0/herdanimals/123, with the herd number inserted without
        /// escaping.
        /// </summary>
        public string GetAnimalsJSON(string animalGroupBPNumber)
        {
            LogHelper.Info(TAG, "Getting Animals");

            // A new token is requested on every call; this class does not cache it.
            String accessToken = _mindaAuthorizationService.GetAccessToken();

            LogHelper.Verbose(TAG, "Got Token");

            string url = String.Format("{0}/services/itoperations.mobile/v{1}/herdanimals/{2}", AppConstants.MINDA_API_URL,
                "0", animalGroupBPNumber);

            LogHelper.Verbose(TAG, "url: {0}",url);

            return _oAuth2Client.GetRequest(url, accessToken);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the animals for the herd matching <see cref="animalGroupBPNumber"/>
        /// </summary>
        /// <param name="animalGroupBPNumber">The herd to get animals for</param>
        /// <returns></returns>
        public IEnumerable<AnimalDTO> GetAnimals(string animalGroupBPNumber)
        {
            //get the json
            var json = GetAnimalsJSON(animalGroupBPNumber);

            //parse it into a herd
            var herd = JsonConvert.DeserializeObject<HerdDTO>(json);

            // A JSON reply of null deserializes to null, and in that case an empty list is
            // returned so callers get a list rather than null.
            if (herd == null)
            {
                LogHelper.Verbose(TAG, "No animals");
                return new List<AnimalDTO>();
            }
            
            // Requires Animals to be a non-null List<AnimalDTO>: the as-cast yields null for any
            // other type, and Count would then throw.
            LogHelper.Verbose(TAG, "Got {0} Animals", (herd.Animals as List<AnimalDTO>).Count.ToString());

            //return the animals
            return herd.Animals;
        }

        #endregion

    }
}
