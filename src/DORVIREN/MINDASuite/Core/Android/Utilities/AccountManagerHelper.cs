using System;
using System.Threading;
using Android.Accounts;
using Android.App;
using DORVIREN.MINDASuite.Core.Android.MINDAAccountManager;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDASuite.Core.Android.Utilities
{
	/// <summary>
	/// The device account of the signed-in MINDA user, and signing in with it. It also does the
	/// account authenticator's part: with no account, the sign-in screen adds one.
	/// </summary>
	public class AccountManagerHelper
	{
		public const string AccountType = "nz.co.minda";
		readonly string TAG = string.Format("{0} {1}", AppConstants.TAG, "AccountManagerHelper");
		readonly IMindaAuthorizationService _authorizationService;
		readonly IConnectivityService _connectivityService;
		readonly IAuthorizationTokenService _tokenService;

		public AccountManagerHelper(IMindaAuthorizationService authorizationService, IConnectivityService connectivityService, IAuthorizationTokenService tokenService)
		{
			_authorizationService = authorizationService;
			_connectivityService = connectivityService;
			_tokenService = tokenService;
		}

		/// <summary>
		/// Raised off the UI thread once a sign-in ends, whether it succeeded or not.
		/// </summary>
		public event EventHandler<SignInCompletedEventArgs> SignInCompleted;

		/// <summary>
		/// The activity to return to when the account is reset.
		/// </summary>
		public Type ResetActivity { get; set; }

		/// <summary>
		/// The MINDA account on the device, or null when there is none.
		/// </summary>
		public static Account GetAccount()
		{
			var accounts = AccountManager.Get(Application.Context).GetAccountsByType(AccountType);
			return accounts.Length == 0 ? null : accounts[0];
		}

		public string GetAccountName()
		{
			var account = GetAccount();
			return account == null ? null : account.Name;
		}

		/// <summary>
		/// With no account, the sign-in screen opens (when promptForSignIn). With one, the stored
		/// credentials sign in again on a pool thread (unless a token is held and forceCheck is
		/// false) and SignInCompleted reports the result. Offline nothing is asked or reported:
		/// the screens handle being offline themselves.
		/// </summary>
		public void GetAuthToken(Activity activity, AuthTokenType tokenType, bool promptForSignIn, bool forceCheck)
		{
			if (GetAccount() == null)
			{
				if (promptForSignIn)
					activity.StartActivity(typeof(SignInActivity));
				return;
			}
			if (!_connectivityService.IsConnected)
				return;

			ThreadPool.QueueUserWorkItem(state =>
			{
				SignInCompletedEventArgs result;
				try
				{
					if (forceCheck || !_authorizationService.IsAuthenticated)
						_authorizationService.SignIn();
					result = new SignInCompletedEventArgs(false, false, true);
				}
				catch (UnauthorizedAccessException)
				{
					LogHelper.Info(TAG, "The server refused the stored credentials");
					result = new SignInCompletedEventArgs(true, false, false);
				}
				catch (Exception ex)
				{
					LogHelper.Error(TAG, "Sign in failed: " + ex.Message);
					result = new SignInCompletedEventArgs(false, true, false);
				}
				OnSignInCompleted(result);
			});
		}

		/// <summary>
		/// Called by the sign-in screen once the server accepted the credentials: the new device
		/// account holds them, and the token they gave, from now on.
		/// </summary>
		public void AddAccount(string username, string password)
		{
			var token = _tokenService.AuthToken;
			AccountManager.Get(Application.Context).AddAccountExplicitly(new Account(username, AccountType), password, null);
			_tokenService.AuthToken = token;
			OnSignInCompleted(new SignInCompletedEventArgs(false, false, true));
		}

		/// <summary>
		/// Removes the account with its password and tokens, then returns to ResetActivity, which
		/// asks for a sign-in again.
		/// </summary>
		public void DeleteAccount(Activity activity, AuthTokenType tokenType = null)
		{
			var account = GetAccount();
			if (account != null)
				AccountManager.Get(activity).RemoveAccountExplicitly(account);
			if (ResetActivity != null)
				activity.StartActivity(ResetActivity);
		}

		void OnSignInCompleted(SignInCompletedEventArgs args)
		{
			var handler = SignInCompleted;
			if (handler != null)
				handler(this, args);
		}
	}
}
