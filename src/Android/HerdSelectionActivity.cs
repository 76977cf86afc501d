/*
 * An Android screen that lists the signed-in user's herds and returns the chosen one to the
 * activity that launched it. Creation wires up the list, the "go online" button and the up button,
 * and warns when there is no connection. Herds load only after the base class reports a completed
 * sign-in. Loading runs on a thread-pool thread through the view model, and view updates are
 * posted back to the UI thread. Picking a herd stores its BP number and finishes with Ok, while
 * backing out either cancels and removes the account or hands off to an external return link.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Content;
using Android.Net;
using DORVIREN.MINDALookup.Android.Adapters;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDALookup.Core.ViewModels;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDALookup.Android
{
    [Activity (Label = "Herd Selection", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
    public class HerdSelectionActivity : LookupBaseActivity
    {
        /// <summary>
        /// Joins the shared app tag, the lookup tag and the class name with spaces to prefix every
        /// log line from this screen.
        /// </summary>
        private readonly string TAG = string.Format("{0} {1} {2}", DORVIREN.MINDASuite.Core.Domain.AppConstants.TAG,
                                                           LookupAppConstants.TAG,
                                                           "HerdSelectionActivity");
        /// <summary>
        /// Holds the no-connection dialog built in ShowNoInternetConnectionDialog.
        /// </summary>
        private AlertDialog _alert;

        public BatchedQueryService QueryService { get; set; }
        public HerdSelectionViewModel ViewModel { get; set; }
		
		protected override void OnCreate (Bundle bundle)
		{
			LogHelper.Info (TAG, "Created.");
			// Both flags are set before base.OnCreate, so their values are already in place while
			// the base class creates the screen.
			_checkForValidAccount = false;
			_forceAuthTokenCheck = true;
			LogHelper.Verbose (TAG, "Check for valid account {0}", _checkForValidAccount);
			base.OnCreate (bundle);
        	
			SetContentView (Resource.Layout.HerdSelectionLayout);

			var listView = FindViewById<ListView>(Resource.Id.lv_selection_list);
			listView.ItemClick += listView_ItemClick;
			listView.ChoiceMode = ChoiceMode.Single;
			
			var onlineButton = FindViewById<Button>(Resource.Id.btn_go_online_label);
			onlineButton.Click += GoOnlineButton_Click;
			
			var upButton = FindViewById<Button>(Resource.Id.btn_selection_up);
			upButton.Click += UpButton_Click;

			// When the app starts offline, a dialog offers a retry, which runs PopulateHerds, or a
			// cancel, which runs Back.
			if (!this.ConnectivityService.IsConnected)
				ShowNoInternetConnectionDialog ();
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
		}
		
		public override void OnBackPressed ()
		{
			Back ();
		}
		
		private void Back ()
		{
			// With no external request, or a request whose return link is null or empty, the
			// screen finishes as Canceled and signs out. Otherwise the application's return-link
			// handler runs with a null sender.
			if (this.LookupApplication.ExternalRequest == null || string.IsNullOrEmpty (this.LookupApplication.ExternalRequest.ReturnLink))
			{
                SetResult (Result.Canceled);
                ViewModel.SignOut ();
                this.AccountManagerHelper.DeleteAccount (this);
                this.Finish ();
			}
			else
		        this.LookupApplication.ReturnLink_Click (null, new System.EventArgs ());
		}
		
		private void GoOnlineButton_Click (object sender, System.EventArgs e)
		{
			var uri = global::Android.Net.Uri.Parse (DORVIREN.MINDASuite.Core.Domain.AppConstants.MINDA_WEB_URL);
			var intent = new Intent (Intent.ActionView, uri);
			this.StartActivity(intent);
		}

        private void UpButton_Click(object sender, System.EventArgs e)
        {
            Back();
        }

        void listView_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			var listView = FindViewById<ListView>(Resource.Id.lv_selection_list);
			// The clicked position indexes the adapter built in PopulateHerds, so position 2 picks
			// the third herd of ViewModel.Herds.
			var herd = (listView.Adapter as HerdListAdapter) [e.Position];
            this.MindaApplicationSettings.SelectedHerdBPNumber = herd.AnimalGroupBPNumber;
			this.SetResult (Result.Ok);
			this.Finish ();
		}

        protected override void AccountManagerHelper_SignInCompleted(object sender, SignInCompletedEventArgs e)
        {
            LogHelper.Info(TAG, "Sign in completed");
            base.AccountManagerHelper_SignInCompleted(sender, e);

            // A failed or rejected sign-in leaves through Back instead of loading herds.
            if (e.BadAuth || e.Exception)
            {
                Back();
                return;
            }

            PopulateHerds();
        }
		
        /// <summary>
        /// The retry buttons on its error dialogs call this method again, which queues a fresh
        /// background load each time.
        /// </summary>
        private void PopulateHerds ()
        {
            ThreadPool.QueueUserWorkItem ((c) => {
                // The dialog is built on the worker thread, but only shown through RunOnUiThread.
                if (!this.LookupApplication.ConnectivityService.IsConnected)
                {
                    var builder = DialogContentHelper.GetBuilder (ViewModel.NoInternetConnectionDialog,
                                                                  this,
                                                                  (sender, args) => { PopulateHerds (); },
                                                                  (sender, args) => { Back (); });
                    RunOnUiThread (() => builder.Show ());
                    return;
                }
                var loadingLayoutRoot = FindViewById<View>(Resource.Id.layout_loading_root);
				
                RunOnUiThread (() => {
                    loadingLayoutRoot.FindViewById<TextView> (Resource.Id.loadingHeaderText).Text = "Loading herds...";
                    loadingLayoutRoot.Visibility = ViewStates.Visible;
                });
                try
                {
                    // Runs synchronously on the worker thread and fills ViewModel.Herds, which the
                    // UI callback below then reads.
                    this.ViewModel.LoadHerds ();

                    RunOnUiThread (() =>
                                   {
                        LogHelper.Info (TAG, "Populating list adapter");
                        var view = FindViewById<ListView>(Resource.Id.lv_selection_list);
                        // Each load replaces the adapter, so a retry shows the new list rather
                        // than adding to the old one.
                        view.Adapter = new HerdListAdapter (this, this.ViewModel.Herds);

                        view.Invalidate ();
                        view.InvalidateViews ();
                        loadingLayoutRoot.Visibility = ViewStates.Gone;
                        // The no-data text is hidden first. NoHerdsAvailable shows it again when
                        // Herds is null or empty.
                        FindViewById<TextView>(Resource.Id.tv_selection_nodatatext).Visibility = ViewStates.Gone;

                        if (this.ViewModel.Herds == null || !this.ViewModel.Herds.Any ())
                        {
                            LogHelper.Info (TAG, "No herds found for current user");
                            loadingLayoutRoot.Visibility = ViewStates.Gone;
                            NoHerdsAvailable ();
                        }
                    });
                }
                catch (Exception exc)
                {
                    // Any exception from LoadHerds lands here: the loading overlay is hidden, and
                    // a dialog offers a retry or Back.
                    LogHelper.Error (TAG, "Error on populating herds: " + exc.Message);
                    LogHelper.Error (TAG, "{0}" + exc);

                    RunOnUiThread (() =>
                                   {
                        loadingLayoutRoot.Visibility = ViewStates.Gone;
                        var dialog = DialogContentHelper.GetBuilder (ViewModel.MINDAWebErrorLoadingHerdsDialog, this,
                                                       (sender, args) => { PopulateHerds (); },
                                                       (sender, args) => { Back (); }
                        );
                        dialog.Show ();
                    });
                }
            });
        }

		private void NoHerdsAvailable ()
		{
            FindViewById<TextView>(Resource.Id.tv_selection_nodatatext).Visibility = ViewStates.Visible;
			// Runs on the UI thread from PopulateHerds' callback. Only the dialog's positive
			// button opens the help screen, and no cancel action is passed.
			DialogContentHelper.GetBuilder (ViewModel.NoHerdsAvailableDialog,
			                               this,
			                               (sender, args) => { 
                                               this.StartActivity (typeof (NoHerdsHelpActivity)); 
                                           }).Show ();
		}

		/// <summary>
		/// Both overrides are empty, so calls to them from the base class do nothing on this
		/// screen.
		/// </summary>
		protected override void AddToStack () { }
		protected override void RemoveFromStack () { }
		
		private void ShowNoInternetConnectionDialog ()
		{
			var builder = DialogContentHelper.GetBuilder (ViewModel.NoInternetConnectionDialog,
			                                              this,
			                                              (sender, args) => PopulateHerds (),
			                                              (sender, args) => { Back (); });
            // The dialog is created and shown on the UI thread, and the reference is kept in
            // _alert.
            RunOnUiThread(() =>
            {
                _alert = builder.Create();
                _alert.Show();
            });
		}
    }
}
