/*
 * Android application object for the app. On creation it runs the Android bootstrapper to fill the
 * container and create the database. It then has the container build up its own properties and
 * hooks unhandled Android exceptions for logging. ReturnLink_Click uses ExternalRequest, which is
 * set outside this file, to launch the requesting app once. The service lifecycle overrides are
 * empty.
 */
using System;
using global::Android.App;
using global::Android.Content;
using global::Android.Runtime;
using global::Android.Util;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDALookup.Android.Infrastructure;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Services;

namespace DORVIREN.MINDALookup.Android
{
    [Application(Label = "Lookup", Theme = "@android:style/Theme", Icon = "@drawable/app_icon")]
    public class LookupApplication : MindaApplication
    {
        readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "LookupApplication");

        /// <summary>
        /// Android needs this constructor to wrap the native application handle; it only passes
        /// both arguments to the base.
        /// </summary>
        public LookupApplication(IntPtr reference, global::Android.Runtime.JniHandleOwnership transfer) : base(reference, transfer)
        {
            
        }

        public override void OnCreate()
        {
            try
            {
                Log.Info(TAG, "OnCreate");

                base.OnCreate();

                Log.Info(TAG, "Running bootstrapper");

                var bootstrapper = new AndroidBootstrapper();
                // Run registers the types, creates the tables and then registers the query
                // service, in that order.
                bootstrapper.Run();

                // This must come after Run, because the container is only assigned and filled by
                // then.
                IoC.BuildUp(this);

                AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            }
            catch (Exception ex)
            {
                Log.Error(TAG, "Error OnCreate: " + ex.Message);
                // Startup failures are logged and then rethrown, so the app still fails instead of
                // continuing half-initialised.
                throw ex;
            }       
        }

        public ExternalLookupRequest ExternalRequest { get; set; }

        public IAnalyticsService AnalyticsService { get; set; }

        public MindaApplicationSettings Settings { get; set; }

        public bool IsConnected
        {
            get
            {
                // ConnectivityService is not declared in this class and comes from the base class.
                return ConnectivityService.IsConnected;
            }
        }

        void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            // Logs the whole exception object rather than only its message, so the text includes
            // more than Message does.
            Log.Error(TAG, "Unhandled Exception: " + e.Exception);
        }

        /// <summary>
        /// Does nothing once ExternalRequest is cleared, so a second click or a click without a
        /// request opens nothing.
        /// </summary>
        public void ReturnLink_Click(object sender, EventArgs e)
        {
            if (ExternalRequest == null) return;

            // AnalyticsService and Settings are dereferenced here without checks, so they must
            // already have been filled in by the build-up in OnCreate.
            AnalyticsService.TrackEvent(LookupAppConstants.TAG, Settings.UserID, Settings.SelectedHerdBPNumber, "return_to_external_app", null);

            // GetLaunchIntentForPackage gives null when the package has no launchable activity,
            // for example when it is not installed.
            var intent = PackageManager.GetLaunchIntentForPackage (ExternalRequest.ReturnLink);

            // ExternalRequest is cleared before the null check on the intent, so a missing target
            // app still uses up the request.
            ExternalRequest = null;

            if (intent != null)
            {
                // MAIN and LAUNCHER make the intent look like a launcher start, so the other app
                // resumes its task rather than stacking a new copy.
                intent.SetAction("android.intent.action.MAIN");
                intent.AddCategory("android.intent.category.LAUNCHER");
                intent.SetPackage(null);
                StartActivity(intent);
            }
        }

        /// <summary>
        /// These three lifecycle overrides are empty, so this app starts, suspends and resumes no
        /// background services.
        /// </summary>
        public override void StartServices()
        {

        }

        public override void SuspendServices()
        {

        }

        public override void ResumeServices()
        {

        }
    }
}
