using Android.Accounts;
using Android.App;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	/// <summary>
	/// The access token is the device account's auth token. Before the account exists (during the
	/// first sign-in) it is held here.
	/// </summary>
	public class AndroidAuthTokenService : IAuthorizationTokenService
	{
		readonly AccountManager _accountManager;
		readonly AuthTokenType _tokenType;
		string _authToken;

		public AndroidAuthTokenService(AuthTokenType tokenType)
		{
			_accountManager = AccountManager.Get(Application.Context);
			_tokenType = tokenType;
		}

		public string AuthToken
		{
			get
			{
				var account = AccountManagerHelper.GetAccount();
				return account == null ? _authToken : _accountManager.PeekAuthToken(account, _tokenType.Name);
			}
			set
			{
				_authToken = value;
				var account = AccountManagerHelper.GetAccount();
				if (account != null)
					_accountManager.SetAuthToken(account, _tokenType.Name, value);
			}
		}
	}
}
