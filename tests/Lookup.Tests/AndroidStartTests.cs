using System;
using System.IO;
using System.Threading;
using Android.Accounts;
using Android.Runtime;
using Android.Widget;
using DORVIREN.MINDALookup.Android;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Services;
using Xunit;

namespace Lookup.Tests
{
	/// <summary>
	/// The app's first screens on the stand-in phone, driven as the device drives them, against
	/// the web API stand-in.
	/// </summary>
	[Collection ("web")]
	public class AndroidStartTests : IDisposable
	{
		readonly string _url;
		readonly string _data = Path.Combine (Path.GetTempPath (), "phone-" + Guid.NewGuid ().ToString ("N"));
		readonly string _home = Environment.GetEnvironmentVariable ("HOME");
		readonly string _webUrl = Environment.GetEnvironmentVariable ("MINDA_WEB_URL");

		public AndroidStartTests (WebServerFixture server)
		{
			_url = server.Url;
			// The help buttons open this address; the tests expect "opened URL" followed by the
			// fixture URL and "/web".
			Environment.SetEnvironmentVariable ("MINDA_WEB_URL", _url + "/web");
		}

		public void Dispose ()
		{
			Environment.SetEnvironmentVariable ("HOME", _home);
			Environment.SetEnvironmentVariable ("MINDA_WEB_URL", _webUrl);
			// Set back to the fixture URL, not to a saved value. This undoes the "/wrong" address
			// that some tests set.
			Environment.SetEnvironmentVariable ("MINDA_API_URL", _url);
			if (Directory.Exists (_data))
				Directory.Delete (_data, true);
		}

		Phone Start ()
		{
			var phone = new Phone (_data);
			phone.Start ();
			return phone;
		}

		Phone SignIn (string username, string password, bool online = true)
		{
			var phone = Start ();
			phone.Tap ("AcceptButton");
			// Set after the terms screen, so that the sign-in itself runs offline when `online` is
			// false.
			phone.Network (online);
			phone.Type ("Username", username);
			phone.Type ("Password", password);
			phone.Tap ("SignInButton");
			return phone;
		}

		/// <summary>
		/// Resolved on every read, so each assertion sees the settings object that is registered at
		/// that moment.
		/// </summary>
		static MindaApplicationSettings Settings {
			get { return IoC.Resolve<MindaApplicationSettings> (); }
		}

		[Fact]
		public void TermsThenSignInThenAWrongPasswordAndHelp ()
		{
			var phone = Start ();
			Assert.StartsWith ("activity TermsAndConditionsActivity", phone.Screen ());
			phone.Tap ("AcceptButton");
			Assert.StartsWith ("activity SignInActivity", phone.Screen ());
			// Accepting the terms is saved in the settings.
			Assert.True (Settings.AcceptedTermsAndConditions);

			phone.Type ("Username", "farmer");
			phone.Type ("Password", "wrong");
			// Clicked outside a device command, so what the sign-in posts back waits for Wait.
			phone.TopActivity.FindViewById<Button> (Resource.Id.SignInButton).PerformClick ();
			Assert.Contains ("\"Signing in...\"", phone.Screen ());
			// Polls up to 100 times until the error dialog appears.
			for (var i = 0; i < 100 && !phone.Screen ().Contains ("dialog"); i++)
				phone.Wait (0.1);
			var screen = phone.Screen ();
			Assert.DoesNotContain ("Signing in...", screen);
			Assert.Contains ("dialog message \"The username or password is not correct.\"", screen);
			Assert.Null (AccountManagerHelper.GetAccount ());

			phone.Dialog ("positive");
			Assert.StartsWith ("activity SignInHelpActivity", phone.Screen ());
			Assert.Equal ("opened URL " + _url + "/web\n", phone.Run ("tap GoOnlineButton"));
			phone.Tap ("UpButton");
			// Empty fields give the same error message. The screen stays on sign-in.
			phone.Type ("Username", "");
			phone.Type ("Password", "");
			phone.Tap ("SignInButton");
			screen = phone.Screen ();
			Assert.StartsWith ("activity SignInActivity", screen);
			Assert.Contains ("The username or password is not correct.", screen);
		}

		[Fact]
		public void SignInListsTheHerdsAndThePickedHerdOpensAgainAfterARestart ()
		{
			var phone = SignIn ("farmer", "farmer1");
			var account = AccountManagerHelper.GetAccount ();
			Assert.Equal ("farmer", account.Name);
			Assert.Equal ("farmer", Settings.Username);
			Assert.Equal ("10045231", Settings.UserID);
			Assert.Equal ("Jim Pye", Settings.UserDisplayName);
			var screen = phone.Screen ();
			Assert.StartsWith ("activity HerdSelectionActivity", screen);
			Assert.Contains ("  [0] \"JWPY\" \"J W Pye Family Trust\"\n  [1] \"KMRT\" \"Kauri Meadows Ltd\"\n", screen);

			phone.Item ("lv_selection_list", 1);
			// Picking row 1 (KMRT) stores that herd's number as the selected herd.
			Assert.Equal ("40120899", Settings.SelectedHerdBPNumber);
			screen = phone.Screen ();
			Assert.StartsWith ("activity HomeActivity", screen);
			Assert.Contains ("titleText TextView \"KMRT Kauri Meadows Ltd\"", screen);
			Assert.Equal ("Loading animals...", phone.TopActivity.FindViewById<TextView> (Resource.Id.Text).Text);
			// Saved so the check after the restart can show that a new token was issued.
			var token = AccountManager.Get (phone.Application).PeekAuthToken (account, AuthTokenType.Lookup.Name);
			phone.Quit ();

			phone = Start ();
			screen = phone.Screen ();
			Assert.StartsWith ("activity HomeActivity", screen);
			Assert.Contains ("titleText TextView \"KMRT Kauri Meadows Ltd\"", screen);
			// The stored credentials signed in again.
			Assert.NotEqual (token, AccountManager.Get (phone.Application).PeekAuthToken (account, AuthTokenType.Lookup.Name));
		}

		[Fact]
		public void NoHerdsHelpGoOnlineAndBackSignsOut ()
		{
			var phone = SignIn ("nobody", "nobody1");
			var screen = phone.Screen ();
			Assert.Contains ("tv_selection_nodatatext TextView", screen);
			Assert.Contains ("dialog title \"No Herds Available\"", screen);
			phone.Dialog ("positive");
			Assert.StartsWith ("activity NoHerdsHelpActivity", phone.Screen ());
			phone.Tap ("BackButton");
			// The negative button leaves the user on the no-herds help screen, where the go-online
			// label is then tapped.
			phone.Dialog ("negative");
			Assert.Equal ("opened URL " + _url + "/web\n", phone.Run ("tap btn_go_online_label"));

			// Back from the no-herds help signs the user out: the account is removed and the
			// authorisation service reports not signed in.
			phone.Back ();
			Assert.StartsWith ("activity SignInActivity", phone.Screen ());
			Assert.Null (AccountManagerHelper.GetAccount ());
			Assert.False (IoC.Resolve<IMindaAuthorizationService> ().IsAuthenticated);
			// A second Back leaves no activity. A restart then opens on sign-in, because the terms
			// were accepted earlier.
			phone.Back ();
			Assert.StartsWith ("activity (none)", phone.Screen ());
			phone.Quit ();
			Assert.StartsWith ("activity SignInActivity", Start ().Screen ());
		}

		[Fact]
		public void OfflineHerdSelectionRetriesThroughAServerError ()
		{
			var phone = SignIn ("farmer", "farmer1", false);
			var screen = phone.Screen ();
			Assert.StartsWith ("activity HerdSelectionActivity", screen);
			Assert.Contains ("rows 0", screen);
			// Offline, the herd list is empty and the dialog offers a retry.
			Assert.Contains ("dialog message \"MINDA Lookup can't connect to the internet to get your herds.\"", screen);

			phone.Network (true);
			// Back online but with a wrong base URL, the retry reaches the server and fails there,
			// which gives the server-error message instead of the offline one.
			Environment.SetEnvironmentVariable ("MINDA_API_URL", _url + "/wrong");
			phone.Dialog ("positive");
			Assert.Contains ("dialog message \"The MINDA on the web has encountered an error and is currently unable to load your herds.\"", phone.Screen ());
			Environment.SetEnvironmentVariable ("MINDA_API_URL", _url);
			phone.Dialog ("positive");
			screen = phone.Screen ();
			Assert.Contains ("rows 2", screen);
			Assert.DoesNotContain ("dialog", screen);
		}

		/// <summary>
		/// With an account, the stored credentials are checked: refused gives BadAuth, a failed
		/// call Exception; a held token skips the server unless forced; offline nothing is asked.
		/// </summary>
		[Fact]
		public void TheStoredCredentialsCheckTellsBadAuthFromAFailure ()
		{
			var phone = SignIn ("farmer", "farmer1");
			phone.Quit ();
			var helper = IoC.Resolve<AccountManagerHelper> ();
			var accounts = AccountManager.Get (phone.Application);
			// Subscribes to SignInCompleted, asks for a token for the stored account, waits up to
			// 3000 ms, then unsubscribes. It returns null if no event came in that time.
			Func<bool, SignInCompletedEventArgs> check = force => {
				SignInCompletedEventArgs result = null;
				var done = new ManualResetEventSlim ();
				EventHandler<SignInCompletedEventArgs> handler = (sender, e) => { result = e; done.Set (); };
				helper.SignInCompleted += handler;
				helper.GetAuthToken (null, AuthTokenType.Lookup, true, force);
				done.Wait (3000);
				helper.SignInCompleted -= handler;
				return result;
			};

			// A wrong stored password that the server refuses is reported as BadAuth, not as
			// Exception.
			accounts.SetPassword (AccountManagerHelper.GetAccount (), "wrong");
			var refused = check (true);
			Assert.True (refused.BadAuth && !refused.Exception);
			accounts.SetPassword (AccountManagerHelper.GetAccount (), "farmer1");
			Assert.True (check (true).Success);
			// A failed call to the server is reported as Exception, not as BadAuth.
			Environment.SetEnvironmentVariable ("MINDA_API_URL", _url + "/wrong");
			var failed = check (true);
			Assert.True (failed.Exception && !failed.BadAuth);
			// Without forcing, the held token succeeds even though the URL is still wrong, so the
			// server is not called.
			Assert.True (check (false).Success);
			phone.Network (false);
			// Offline, no SignInCompleted event is raised, so `check` returns null.
			Assert.Null (check (true));
		}
	}
}
