using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using DORVIREN.MINDALookup.Core.WebService;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.ViewModels;
using Xunit;

namespace Lookup.Tests
{
	/// <summary>
	/// Sign-in and the herd list over HTTP, against a small server that answers as the web API does.
	/// </summary>
	public class CoreSignInTests
	{
		static void Serve (HttpListener listener)
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext ();
				} catch (Exception) {
					return;
				}
				var request = context.Request;
				var status = 200;
				var body = string.Empty;
				if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/oauth/token") {
					var form = HttpUtility.ParseQueryString (new StreamReader (request.InputStream).ReadToEnd ());
					if (form ["username"] == "down")
						status = 500;
					else if (form ["grant_type"] == "password" && form ["username"] == "ann" && form ["password"] == "secret" && form ["client_id"] == "YOUR_CLIENT_ID" && form ["client_secret"] == "YOUR_CLIENT_SECRET")
						body = "{\"access_token\":\"t1\",\"token_type\":\"bearer\",\"user_id\":\"u7\",\"display_name\":\"Ann Smith\"}";
					else {
						status = 400;
						body = "{\"error\":\"invalid_grant\"}";
					}
				} else if (request.Url.AbsolutePath == "/services/itoperations.mobile/v0/herds" && request.Headers ["Authorization"] == "Bearer t1")
					body = "[{\"Name\":\"JWPY\",\"AnimalGroupBPNumber\":\"11111111\",\"CustomerName\":\"Smith Farms\"}]";
				else
					status = 401;
				context.Response.StatusCode = status;
				var bytes = Encoding.UTF8.GetBytes (body);
				context.Response.OutputStream.Write (bytes, 0, bytes.Length);
				context.Response.Close ();
			}
		}

		[Fact]
		public void SignInKeepsTheTokenAndUserAndTheTokenReadsTheHerds ()
		{
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			var listener = new HttpListener ();
			listener.Prefixes.Add (url + "/");
			listener.Start ();
			Task.Run (() => Serve (listener));
			var apiUrl = Environment.GetEnvironmentVariable ("MINDA_API_URL");
			Environment.SetEnvironmentVariable ("MINDA_API_URL", url);
			try {
				using (var host = new CoreHost (false)) {
					var signIn = host.Get<SignInViewModel> ();
					var settings = host.Get<MindaApplicationSettings> ();
					var authorization = host.Get<IMindaAuthorizationService> ();
					var api = host.Get<IMindaLookupAPIService> ();

					Assert.False (signIn.SignIn ("ann", "wrong"));
					Assert.Throws<HttpRequestException> (() => signIn.SignIn ("down", "secret"));
					Assert.False (authorization.IsAuthenticated);
					Assert.Null (settings.Username);

					Assert.True (signIn.SignIn ("ann", "secret"));
					Assert.Equal ("ann u7 Ann Smith", settings.Username + " " + settings.UserID + " " + settings.UserDisplayName);
					Assert.Equal ("t1", authorization.GetAccessToken ());
					var herd = Assert.Single (api.GetUserHerds ());
					Assert.Equal ("JWPY 11111111 Smith Farms", herd.Name + " " + herd.AnimalGroupBPNumber + " " + herd.CustomerName);

					authorization.SignOut ();
					Assert.Null (host.Device.Username);
					Assert.False (authorization.IsAuthenticated);
					Assert.Throws<HttpRequestException> (() => api.GetUserHerds ());
				}
			} finally {
				Environment.SetEnvironmentVariable ("MINDA_API_URL", apiUrl);
				listener.Close ();
			}
		}
	}
}
