using System;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.WebService.DTO;

namespace DORVIREN.MINDASuite.Core.ViewModels
{
	/// <summary>
	/// Signs a user in with the credentials typed on the sign-in screen.
	/// </summary>
	public class SignInViewModel
	{
		ICredentialsService _credentialsService;
		IMindaAuthorizationService _authorizationService;
		MindaApplicationSettings _settings;

		public SignInViewModel(ICredentialsService credentialsService, IMindaAuthorizationService authorizationService, MindaApplicationSettings settings)
		{
			_credentialsService = credentialsService;
			_authorizationService = authorizationService;
			_settings = settings;
		}

		/// <summary>
		/// Stores the credentials and signs in. True on success, with the user written into
		/// settings; false when the server refuses the credentials; any other failure throws.
		/// </summary>
		public bool SignIn(string username, string password)
		{
			_credentialsService.SetCredentials(username, password);
			TokenDTO token;
			try
			{
				token = _authorizationService.SignIn();
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
			_settings.Username = username;
			_settings.UserID = token.UserID;
			_settings.UserDisplayName = token.DisplayName;
			return true;
		}

		public DialogContent SignInFailedDialog
		{
			get
			{
				return new DialogContent
				{
					Title = "Sign In Failed",
					Message = "The username or password is not correct.",
					PositiveButtonText = "Help",
					NegativeButtonText = "OK"
				};
			}
		}
	}
}
