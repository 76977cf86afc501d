using Android.Accounts;
using Android.App;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDASuite.Core.Android.Services
{
	/// <summary>
	/// The credentials are those of the device account: its name and password. Until the sign-in
	/// screen adds the account, the credentials being tried are held here.
	/// </summary>
	public class ApplicationCredentialsService : ICredentialsService
	{
		readonly AccountManager _accountManager;
		string _username;
		string _password;

		public ApplicationCredentialsService()
		{
			_accountManager = AccountManager.Get(Application.Context);
		}

		public string Username
		{
			get
			{
				var account = AccountManagerHelper.GetAccount();
				return account == null ? _username : account.Name;
			}
		}

		public string Password
		{
			get
			{
				var account = AccountManagerHelper.GetAccount();
				return account == null ? _password : _accountManager.GetPassword(account);
			}
		}

		public void SetCredentials(string username, string password)
		{
			_username = username;
			_password = password;
			var account = AccountManagerHelper.GetAccount();
			if (account != null)
				_accountManager.SetPassword(account, password);
		}
	}
}
