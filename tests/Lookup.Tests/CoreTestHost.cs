using System;
using System.Collections.Generic;
using System.IO;
using DORVIREN.MINDALookup.Core.Infrastructure;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDALookup.Core.WebService;
using DORVIREN.MINDALookup.Core.WebService.DTO;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Services;
using TinyIoC;
using Xunit;
using UserHerd = DORVIREN.MINDASuite.Core.WebService.DTO.HerdDTO;

// The container is process-wide, so tests that bootstrap it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lookup.Tests
{
	/// <summary>
	/// What the Android host provides, kept in memory: settings, token, credentials, log, analytics.
	/// </summary>
	public class FakeDevice : ISettingsService, IAuthorizationTokenService, ICredentialsService, ILogService, IAnalyticsService
	{
		readonly Dictionary<string, string> _values = new Dictionary<string, string> ();
		public readonly List<string> Events = new List<string> ();

		public string GetString (string key)
		{
			string value;
			return _values.TryGetValue (key, out value) ? value : null;
		}

		public void SetString (string key, string value)
		{
			_values [key] = value;
		}

		public string AuthToken { get; set; }
		public string Username { get; private set; }
		public string Password { get; private set; }

		public void SetCredentials (string username, string password)
		{
			Username = username;
			Password = password;
		}

		public void Info (string tag, string message) { }
		public void Verbose (string tag, string message) { }
		public void Error (string tag, string message) { }

		public void TrackEvent (string category, string userId, string herdBPNumber, string action, string label)
		{
			lock (Events)
				Events.Add (action + " " + label);
		}
	}

	/// <summary>
	/// The web API's answer, built by each test.
	/// </summary>
	public class FakeApi : IMindaLookupAPIService
	{
		public List<UserHerd> Herds = new List<UserHerd> ();
		public List<AnimalDTO> Animals = new List<AnimalDTO> ();

		public IEnumerable<UserHerd> GetUserHerds ()
		{
			return Herds;
		}

		public IEnumerable<AnimalDTO> GetAnimals (string animalGroupBPNumber)
		{
			return Animals;
		}
	}

	/// <summary>
	/// Registers the host's services after the default ones, as AndroidBootstrapper does.
	/// </summary>
	class TestBootstrapper : DefaultBootstrapper
	{
		readonly CoreHost _host;

		public TestBootstrapper (CoreHost host)
		{
			_host = host;
		}

		protected override void RegisterTypes ()
		{
			base.RegisterTypes ();
			var c = TinyIoCContainer.Current;
			c.Register<ISettingsService> (_host.Device);
			c.Register<IAuthorizationTokenService> (_host.Device);
			c.Register<ICredentialsService> (_host.Device);
			c.Register<ILogService> (_host.Device);
			c.Register<IAnalyticsService> (_host.Device);
			c.Register<IMindaAuthorizationService, MindaAuthorizationService> ().AsSingleton ();
			if (_host.Api != null)
				c.Register<IMindaLookupAPIService> (_host.Api);
		}
	}

	/// <summary>
	/// Runs the bootstrapper with its database in a fresh temporary home folder.
	/// </summary>
	public class CoreHost : IDisposable
	{
		public readonly FakeDevice Device = new FakeDevice ();
		public readonly FakeApi Api;
		readonly string _folder = Path.Combine (Path.GetTempPath (), "lookup-" + Guid.NewGuid ().ToString ("N"));

		public CoreHost (bool fakeApi = true)
		{
			Api = fakeApi ? new FakeApi () : null;
			// The database goes in the home folder's Documents, which must exist to be found.
			Directory.CreateDirectory (Path.Combine (_folder, "Documents"));
			var home = Environment.GetEnvironmentVariable ("HOME");
			Environment.SetEnvironmentVariable ("HOME", _folder);
			try {
				new TestBootstrapper (this).Run ();
			} finally {
				Environment.SetEnvironmentVariable ("HOME", home);
			}
		}

		public T Get<T> () where T : class
		{
			return IoC.Resolve<T> ();
		}

		public void Dispose ()
		{
			((IDisposable)Get<IQueryService> ()).Dispose ();
			Directory.Delete (_folder, true);
		}
	}
}
