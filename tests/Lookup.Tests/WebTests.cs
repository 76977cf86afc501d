/*
 * Signs in and downloads through the container's real web classes, against the server that
 * WebServerFixture starts once for the "web" collection. Each test gets its own CoreHost built
 * without a FakeApi, so the bootstrapper's own API service is used, with a fresh database. Tests
 * sign in through SignInViewModel before downloading, and downloads after sign-out are refused.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.ViewModels;
using Xunit;

namespace Lookup.Tests
{
	/// <summary>
	/// Sign-in and the downloads through the program's own web classes, against the web API stand-in
	/// and its sample data.
	/// </summary>
	[Collection ("web")]
	public class WebTests : IDisposable
	{
		/// <summary>
		/// BP number of the sample herd that the signed-in farmer may see.
		/// </summary>
		const string JWPY = "40120567";
		readonly WebServerFixture server;
		readonly CoreHost host = new CoreHost (false);

		public WebTests (WebServerFixture server)
		{
			this.server = server;
		}

		public void Dispose ()
		{
			host.Dispose ();
		}

		bool SignIn (string username, string password)
		{
			return host.Get<SignInViewModel> ().SignIn (username, password);
		}

		static void Refused (HttpStatusCode status, Action download)
		{
			// Refused downloads surface as an HttpRequestException that carries the response
			// status.
			Assert.Equal (status, Assert.Throws<HttpRequestException> (download).StatusCode);
		}

		[Fact]
		public void SignsInWithTheRightPasswordAndIsRefusedWithAWrongOne ()
		{
			var settings = new MindaApplicationSettings (host.Device);
			var authorization = host.Get<IMindaAuthorizationService> ();
			Assert.False (SignIn ("farmer", "wrong"));
			Assert.False (authorization.IsAuthenticated);
			// A wrong password returns false, leaves the user signed out and saves no username.
			Assert.Null (settings.Username);

			// A failure other than a refusal is an error, not a wrong password.
			Environment.SetEnvironmentVariable ("MINDA_API_URL", server.Url + "/missing");
			// A bad path must throw rather than return false; the finally restores the URL for the
			// rest of the test.
			try {
				Assert.Throws<HttpRequestException> (() => SignIn ("farmer", "farmer1"));
			} finally {
				Environment.SetEnvironmentVariable ("MINDA_API_URL", server.Url);
			}

			Assert.True (SignIn ("farmer", "farmer1"));
			Assert.True (authorization.IsAuthenticated);
			// A correct sign-in saves the username, user ID and display name from the server's
			// answer.
			Assert.Equal ("farmer 10045231 Jim Pye", settings.Username + " " + settings.UserID + " " + settings.UserDisplayName);
		}

		[Fact]
		public void DownloadsTheUsersHerdsIntoTheStore ()
		{
			Assert.True (SignIn ("farmer", "farmer1"));
			host.Get<RefreshHerdsAndAnimalsService> ().DownloadHerdsSync ();

			var herds = host.Get<IQueryService> ().GetAllHerds ().Select (h => h.Name + " " + h.AnimalGroupBPNumber + " " + h.CustomerName);
			// The user's two herds are stored; sorting makes the check independent of download
			// order.
			Assert.Equal (new[] { "JWPY 40120567 J W Pye Family Trust", "KMRT 40120899 Kauri Meadows Ltd" }, herds.OrderBy (s => s));
		}

		[Fact]
		public void DownloadsAHerdsAnimalsAndFindsOneByTag ()
		{
			Assert.True (SignIn ("farmer", "farmer1"));
			host.Get<RefreshHerdsAndAnimalsService> ().DownloadAnimalsSync (JWPY);

			var query = host.Get<IQueryService> ();
			// Tag 112 in this herd maps to an animal key; tag 88 has none and gives null.
			var daisy = query.GetAnimal (query.GetAnimalKey (JWPY, 112).Value);
			Assert.Equal ("Daisy JWPY-19-112", daisy.Name + " " + daisy.BirthId);
			Assert.Equal ("2 2 2", daisy.Matings.Count () + " " + daisy.Calvings.Count () + " " + daisy.Treatments.Count ());
			Assert.Null (query.GetAnimalKey (JWPY, 88));
		}

		[Fact]
		public void AHerdTheUserMayNotSeeOrNoTokenThrowsAndKeepsTheStoredData ()
		{
			var refresh = host.Get<RefreshHerdsAndAnimalsService> ();
			var query = host.Get<IQueryService> ();
			Assert.True (SignIn ("farmer", "farmer1"));
			refresh.DownloadHerdsSync ();
			refresh.DownloadAnimalsSync (JWPY);

			// Another user signs in but may not see this herd, so the animal download is refused
			// with 403. After sign-out, both downloads give 401.
			Assert.True (SignIn ("nobody", "nobody1"));
			Refused (HttpStatusCode.Forbidden, () => refresh.DownloadAnimalsSync (JWPY));
			host.Get<IMindaAuthorizationService> ().SignOut ();
			Refused (HttpStatusCode.Unauthorized, () => refresh.DownloadHerdsSync ());
			Refused (HttpStatusCode.Unauthorized, () => refresh.DownloadAnimalsSync (JWPY));

			// The refused downloads leave the earlier herds and animals in the store.
			Assert.Equal (2, query.GetAllHerds ().Count ());
			Assert.Equal (5120341, query.GetAnimalKey (JWPY, 112));
		}
	}
}
