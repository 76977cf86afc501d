/*
 * Shows the help layout with two buttons: Back closes the screen, and Go Online asks the system to
 * view the address held in the MINDA_WEB_URL environment variable. The attribute keeps the screen
 * in portrait and stops an orientation change from recreating it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using DORVIREN.MINDASuite.Core.Domain;

namespace DORVIREN.MINDALookup.Android
{
    /// <summary>
    /// Explains why a user has no herds; the online button opens the MINDA web site.
    /// </summary>
    [Activity(Label = "No Herds Available", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
    public class NoHerdsHelpActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Help);

            FindViewById<Button>(Resource.Id.BackButton).Click += (sender, e) => Finish();
            FindViewById<Button>(Resource.Id.GoOnlineButton).Click += (sender, e) =>
                StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(AppConstants.MINDA_WEB_URL)));
        }
    }
}
