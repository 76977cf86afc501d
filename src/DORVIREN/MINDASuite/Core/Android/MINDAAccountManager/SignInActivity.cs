/*
 * Concrete sign-in screen. It gives the shared sign-in base activity its layout, the views it
 * finds by id, and a failure dialog. The dialog is built once from the view model's dialog content
 * and reused. Its first handler opens the help screen and its second does nothing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using DORVIREN.MINDALookup.Android;
using DORVIREN.MINDASuite.Core.Android.MINDAAccountManager;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDASuite.Core.ViewModels;

namespace DORVIREN.MINDASuite.Core.Android.MINDAAccountManager
{
	[Activity(
		Name="nz.co.minda.authentication.SignInActivity",
		Label="Sign In",
		ScreenOrientation=global::Android.Content.PM.ScreenOrientation.Portrait,
		ConfigurationChanges=global::Android.Content.PM.ConfigChanges.Orientation)]
	public class SignInActivity : SignInBaseActivity
	{
		AlertDialog _signInFailedDialog;

		 protected override AlertDialog SignInFailedDialog
		 {
			 get {
				 
				 if (_signInFailedDialog == null)
				 {
					 // The first callback starts SignInHelpActivity and cancels the dialog. The
					 // second is an empty handler, so that choice just dismisses the dialog.
					 _signInFailedDialog = DialogContentHelper.GetBuilder(_viewModel.SignInFailedDialog,
																		this,
																		(sender, e) => {
																			 	StartActivity(typeof(SignInHelpActivity));
																		 		// This goes through the property, which by then
																		 		// returns the cached dialog instead of building a
																		 		// new one.
																		 		SignInFailedDialog.Cancel();
															 				}, 
														 					(sender, e) => {}).Create();
				 }

				 return _signInFailedDialog;
			 } 
		 }
		 

		protected override int Layout
		{
			get {
				return Resource.Layout.SignIn;
			}
		}
		
		protected override Button SignInButton
		{
			get {
				// Each view getter calls FindViewById on every access. The lookups only find views
				// after the base has set the content from Layout.
				return FindViewById<Button>(Resource.Id.SignInButton);
			}
		}
		
		protected override Spinner EnvironmentSelector
		{
			get {
				return FindViewById<Spinner> (Resource.Id.Environment);
			}
		}
		
		protected override Button RegisterOnlineButton
		{
			get {
				return FindViewById<Button>(Resource.Id.RegisterOnlineButton);
			}
		}
		
		protected override TextView UsernameTextView
		{
			get {
				return FindViewById<TextView>(Resource.Id.Username);
			}
		}
		
		protected override TextView PasswordTextView
		{
			get {
				return FindViewById<TextView>(Resource.Id.Password);
			}
		}
		
		protected override LinearLayout LoadingLayout
		{
			get {
				return FindViewById<LinearLayout>(Resource.Id.LoadingLayoutRoot);
			}
		} 
	}
}
