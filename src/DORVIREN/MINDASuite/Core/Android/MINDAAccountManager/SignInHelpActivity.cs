/*
 * Concrete sign-in help screen. It supplies the help base activity with its layout and with the
 * two buttons, found by id.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using DORVIREN.MINDALookup.Android;
using DORVIREN.MINDASuite.Core.Android.MINDAAccountManager;

namespace DORVIREN.MINDASuite.Core.Android.MINDAAccountManager
{
	[Activity(
		Name="nz.co.minda.authentication.SignInHelpActivity",
		Label="Sign In Help",
		ScreenOrientation=global::Android.Content.PM.ScreenOrientation.Portrait,
		ConfigurationChanges=global::Android.Content.PM.ConfigChanges.Orientation)]
	public class SignInHelpActivity : SignInHelpBaseActivity
	{
		protected override int Layout {
			get {
				return Resource.Layout.SignInHelp;
			}
		}
		
		protected override Button GoOnlineButton
		{
			get {
				return FindViewById<Button>(Resource.Id.GoOnlineButton);
			}
		}
		
		protected override Button BackButton
		{
			get {
				// Back is bound to the view with id UpButton in this layout, not to the BackButton
				// id.
				return FindViewById<Button>(Resource.Id.UpButton);
			}
		}
	}
}
