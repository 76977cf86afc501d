/*
 * Screen that shows the terms from the TermsAndConditions.html asset with clickable links.
 * Pressing Accept records acceptance in the settings, returns Result.Ok to the caller and closes
 * the screen. It opts out of the base activity's valid-account check and its account-manager
 * resume path, and it overrides the base stack hooks with empty methods.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Widget;
using System;
using System.IO;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDALookup.Android
{
	[Activity (Label = "Terms & Conditions", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges=global::Android.Content.PM.ConfigChanges.Orientation)]			
	public class TermsAndConditionsActivity : LookupBaseActivity
	{
		readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "TermsAndConditionsActivity");
		
		protected override void OnCreate (Bundle bundle)
		{
			LogHelper.Info(TAG, "Created"); 

			// This is set before base.OnCreate runs, so the base class sees false if it reads the
			// flag during its own creation.
			_checkForValidAccount = false;
			LogHelper.Verbose(TAG, "Check for valid account {0}", _checkForValidAccount);
			
			base.OnCreate (bundle);
			
			SetContentView (Resource.Layout.TermsAndConditions);

			FindViewById<Button> (Resource.Id.AcceptButton).Click += AcceptButton_Click;

            // The whole asset is read into one string. The using block disposes the reader and its
            // asset stream once the text has been set.
            using (var reader = new StreamReader(Assets.Open("TermsAndConditions.html")))
            {
                var textView = FindViewById<TextView>(Resource.Id.TermsAndConditionsText);
                textView.SetText(Html.FromHtml(reader.ReadToEnd()), TextView.BufferType.Normal);
                // Without LinkMovementMethod the links that Html.FromHtml renders would not
                // respond to taps.
                textView.MovementMethod = LinkMovementMethod.Instance;
            }
		}
		
		protected override void OnResume ()
		{
			// base.OnResume is deliberately not called; the base's OnResumeNoAccountManager is
			// used instead.
			base.OnResumeNoAccountManager ();
		}
		
		protected override void AddToStack ()
		{
		
		}
		
		protected override void RemoveFromStack ()
		{
		
		}
		
		void AcceptButton_Click (object sender, EventArgs e)
		{
			// Acceptance is stored before SetResult and Finish, so the caller finds it already
			// saved when it receives Ok.
			MindaApplicationSettings.AcceptedTermsAndConditions = true;
			SetResult(Result.Ok);

			Finish ();
		}
	}
}
