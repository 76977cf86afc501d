/*
 * Starts the web API process once for the collection, learns its address from the process's
 * console output and publishes it in MINDA_API_URL, which the web tests rely on to reach it.
 * Dispose restores the earlier value of that variable and ends the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Lookup.Tests
{
	/// <summary>
	/// The web API stand-in (stubs/WebApi, copied beside the tests), started once for the "web"
	/// collection on a free loopback port, with MINDA_API_URL pointing at it; stopped at the end.
	/// </summary>
	public class WebServerFixture : IDisposable
	{
		public readonly string Url;
		/// <summary>
		/// The earlier value, put back on Dispose.
		/// </summary>
		readonly string _apiUrl = Environment.GetEnvironmentVariable ("MINDA_API_URL");
		readonly Process _server = new Process ();

		public WebServerFixture ()
		{
			var start = _server.StartInfo;
			start.FileName = "dotnet";
			start.ArgumentList.Add (Path.Combine (AppContext.BaseDirectory, "WebApi.dll"));
			start.ArgumentList.Add ("--urls");
			// Port 0 lets the system pick a free port, so the actual address has to be read from
			// the output.
			start.ArgumentList.Add ("http://127.0.0.1:0");
			start.RedirectStandardOutput = true;
			var listening = new TaskCompletionSource<string> ();
			_server.OutputDataReceived += (sender, e) => {
				// Null data means the output has closed, so the server ended before it listened.
				// TrySet ignores any lines after the first result.
				if (e.Data == null)
					listening.TrySetException (new InvalidOperationException ("The web API stopped."));
				else if (e.Data.Contains ("Now listening on: "))
					listening.TrySetResult (e.Data.Substring (e.Data.IndexOf ("http")).Trim ());
			};
			_server.Start ();
			// Reading begins only after Start; without this call no output event fires.
			_server.BeginOutputReadLine ();
			if (!listening.Task.Wait (60000)) {
				Dispose ();
				throw new TimeoutException ("The web API did not start.");
			}
			Url = listening.Task.Result;
			Environment.SetEnvironmentVariable ("MINDA_API_URL", Url);
		}

		public void Dispose ()
		{
			Environment.SetEnvironmentVariable ("MINDA_API_URL", _apiUrl);
			// Passing true also ends the process's child processes.
			_server.Kill (true);
			_server.Dispose ();
		}
	}

	[CollectionDefinition ("web")]
	public class WebCollection : ICollectionFixture<WebServerFixture>
	{
	}
}
