/*
 * Keeps sign-in state in two injected stores. SignIn sends the stored credentials through the
 * OAuth2 client and writes the returned access token into the token store. IsAuthenticated and
 * GetAccessToken only read that store, and SignOut clears both the token and the credentials.
 */
using DORVIREN.MINDASuite.Core.WebService;
using DORVIREN.MINDASuite.Core.WebService.DTO;

namespace DORVIREN.MINDASuite.Core.Services
{
	/// <summary>
	/// Signs in with the stored credentials through the OAuth2 password grant and keeps the token.
	/// </summary>
	public class MindaAuthorizationService : IMindaAuthorizationService
	{
		ICredentialsService _credentialsService;
		IAuthorizationTokenService _tokenService;
		OAuth2Client _oAuth2Client;

		public MindaAuthorizationService(ICredentialsService credentialsService, IAuthorizationTokenService tokenService, OAuth2Client oAuth2Client)
		{
			_credentialsService = credentialsService;
			_tokenService = tokenService;
			_oAuth2Client = oAuth2Client;
		}

		public bool IsAuthenticated
		{
			// An empty token counts as signed out, just as null does.
			get { return !string.IsNullOrEmpty(_tokenService.AuthToken); }
		}

		public string GetAccessToken()
		{
			return _tokenService.AuthToken;
		}

		public TokenDTO SignIn()
		{
			// Any exception from RequestToken, including UnauthorizedAccessException for refused
			// credentials, passes straight out before the assignment below, so a previously held
			// token stays in place.
			var token = _oAuth2Client.RequestToken(_credentialsService.Username, _credentialsService.Password);
			_tokenService.AuthToken = token.AccessToken;
			return token;
		}

		public void SignOut()
		{
			_tokenService.AuthToken = null;
			_credentialsService.SetCredentials(null, null);
		}
	}
}
