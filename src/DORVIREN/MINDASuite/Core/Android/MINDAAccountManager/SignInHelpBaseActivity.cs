using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using DORVIREN.MINDASuite.Core.Domain;

namespace DORVIREN.MINDASuite.Core.Android.MINDAAccountManager
{
	/// <summary>
	/// Sign-in help: the online button opens the MINDA web site, the back button closes the screen.
	/// </summary>
	public abstract class SignInHelpBaseActivity : Activity
	{
		protected abstract int Layout { get; }
		protected abstract Button GoOnlineButton { get; }
		protected abstract Button BackButton { get; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Layout);
			GoOnlineButton.Click += (sender, e) => StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(AppConstants.MINDA_WEB_URL)));
			BackButton.Click += (sender, e) => Finish();
		}
	}
}
