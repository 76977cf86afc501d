using DORVIREN.MINDASuite.Core.WebService.DTO;

namespace DORVIREN.MINDASuite.Core.Services
{
	public interface IMindaAuthorizationService
	{
		/// <summary>
		/// True while an access token is held.
		/// </summary>
		bool IsAuthenticated { get; }

		string GetAccessToken();

		/// <summary>
		/// Requests a token with the stored credentials and keeps it. Throws
		/// UnauthorizedAccessException when the server refuses the credentials, and other
		/// exceptions when the request fails otherwise.
		/// </summary>
		TokenDTO SignIn();

		/// <summary>
		/// Forgets the token and the stored credentials.
		/// </summary>
		void SignOut();
	}
}
