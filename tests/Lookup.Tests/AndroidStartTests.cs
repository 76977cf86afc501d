using System;
using System.IO;
using Android.Runtime;
using Xunit;

namespace Lookup.Tests
{
	public class AndroidStartTests
	{
		/// <summary>
		/// The first start of a new phone shows the terms over the home screen, and accepting
		/// them opens the sign-in screen.
		/// </summary>
		[Fact]
		public void FirstStartShowsTheTermsThenSignIn ()
		{
			var data = Path.Combine (Path.GetTempPath (), "phone-" + Guid.NewGuid ().ToString ("N"));
			var home = Environment.GetEnvironmentVariable ("HOME");
			try {
				var phone = new Phone (data);
				phone.Start ();
				var screen = phone.Screen ();
				Assert.StartsWith ("activity TermsAndConditionsActivity", screen);
				Assert.Contains ("By selecting Accept you agree to these terms.", screen);

				phone.Tap ("AcceptButton");
				Assert.StartsWith ("activity SignInActivity", phone.Screen ());
				phone.Quit ();
			} finally {
				Environment.SetEnvironmentVariable ("HOME", home);
				Directory.Delete (data, true);
			}
		}
	}
}
