/*
 * Runs the app's home screen: it checks sign-in, shows the selected herd's recent animals, offers
 * a find-animal form by tag number or by a three-part birth ID, and provides a sliding herd menu
 * and a sync button. OnCreate injects the dependencies, subscribes to the view model's animal-load
 * event and to the refresh service's events, checks the stored account and wires up the views.
 * OnResume decides whether the screen may continue, sends the user to the terms screen if needed,
 * restores saved activities and then starts sign-in. AccountManagerHelper_SignInCompleted chooses
 * what follows: herd selection, a herd load, an external animal lookup, or a plain rebind.
 * AnimalsLoaded rebinds the screen whenever the view model finishes loading a herd. Lookup
 * requests from other apps arrive as intent extras; they are kept on the application object and
 * drive both the lookup and the "return" link.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Accounts;
using Android.Content.PM;
using System.Collections.Generic;
using System.Reflection;
using DORVIREN.MINDALookup.Android.Adapters;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDALookup.Core.Events;
using DORVIREN.MINDALookup.Core.ViewModels;
using DORVIREN.MINDASuite.Core;
using DORVIREN.MINDASuite.Core.Android;
using DORVIREN.MINDASuite.Core.Android.Services;
using DORVIREN.MINDASuite.Core.Android.Utilities;
using DORVIREN.MINDASuite.Core.Android.Utilities.Events;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Infrastructure;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;
using Android.Text;
using DORVIREN.MINDALookup.Core.Services;
using Com.Slidingmenu.Lib.App;

namespace DORVIREN.MINDALookup.Android
{
    [Activity(Label = "MINDA Lookup", Theme = "@android:style/Theme.NoTitleBar", LaunchMode = LaunchMode.SingleTask,
        ConfigurationChanges = ConfigChanges.KeyboardHidden, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class HomeActivity : SlidingActivity
    {
        #region Properties
        /// <summary>
        /// The log tag joins the app-wide tag, the lookup tag and the class name, so log lines from
        /// this screen can be filtered together.
        /// </summary>
        private readonly string Tag = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "HomeActivity");
        private AccountManager _accountManager;
        /// <summary>
        /// Both handlers are created once in the constructor, so the same delegate instance is used
        /// to subscribe and to unsubscribe.
        /// </summary>
        private readonly EventHandler<AnimalsLoadedEventArgs> _animalsLoadedEventHandler;
        private readonly EventHandler<SignInCompletedEventArgs> _signInEventHandler;
        /// <summary>
        /// These hold the lambdas subscribed in RegisterServiceEvents. A newly written lambda would
        /// not compare equal to them, so OnDestroy could not remove them without these fields.
        /// </summary>
        private Action _refreshStartHandler, _refreshSuccessHandler, _suspendedHandler;
        private Action<string> _refreshFailHandler;
        /// <summary>
        /// Starts true so the first OnResume always passes its gate. It is cleared there, and after
        /// that the gate depends on the account and the terms.
        /// </summary>
        private bool _promptForTC = true;
        /// <summary>
        /// Set again after sign-out, after a sign-in exception, and when no herd is selected. While
        /// it is true and the terms are accepted, OnResume proceeds even with no account.
        /// </summary>
        private bool _promptForAccount = true;
        /// <summary>
        /// True only while a user-started sync (the button or the web-error retry) is running. The
        /// failure handlers show dialogs only when it is set. FinishSync clears it.
        /// </summary>
        private bool _manualSync;
        /// <summary>
        /// Written by ViewTreeObserver_GlobalLayout from the layout height difference. It is read
        /// to hide the keyboard when the recent-animals list scrolls.
        /// </summary>
        private bool keyboardShowing;
        /// <summary>
        /// Shared by the key handlers of the birth-ID year and sequence fields. The first Delete
        /// pressed at the start of a field arms it; the next such Delete moves back into the
        /// previous field.
        /// </summary>
        private bool fieldClear;

        /// <summary>
        /// Loaded on the first AnimateSync and reused for every later sync animation.
        /// </summary>
        private Animation rotateAboutCenterAnimation;
        private bool _checkingAccount;

        /// <summary>
        /// These properties are filled by IoC.BuildUp at the top of OnCreate. Nothing may read them
        /// before that call.
        /// </summary>
        public HomeViewModel ViewModel { get; set; }
        public AccountManagerHelper AccountManagerHelper { get; set; }
        public MindaApplicationSettings MindaApplicationSettings { get; set; }
        public ICredentialsService CredentialsService { get; set; }
        public AuthTokenType TokenType { get; set; }
        public RefreshHerdsAndAnimalsService RefreshService { get; set; }
        public ApplicationStateService State { get; set; }
        /// <summary>
        /// The cast throws InvalidCastException if the process's Application object is not a
        /// LookupApplication.
        /// </summary>
        protected LookupApplication LookupApplication
        {
            get { return (LookupApplication) Application; }
        }

        #endregion

        /// <summary>
        /// Turns the two handler methods into delegates once, for the subscribe/unsubscribe pairs
        /// in OnCreate, OnResume, OnPause and OnDestroy.
        /// </summary>
        public HomeActivity()
        {
            _animalsLoadedEventHandler = AnimalsLoaded;
            _signInEventHandler = AccountManagerHelper_SignInCompleted;
        }

        #region NavigationEvents
        public override void OnCreate(Bundle bundle)
        {
            // This must run first, because the next lines and every lifecycle method use the
            // injected properties.
            IoC.BuildUp(this);
            _accountManager = AccountManager.Get(this);
            LogHelper.Info(Tag, "OnCreate");
            base.OnCreate(bundle);
            AccountManagerHelper.ResetActivity = typeof(HomeActivity);

            // The checks are nested so GetBoolean is only read when a "Finish" extra exists.
            // Finish only marks the activity to close; the rest of OnCreate still runs, and
            // OnDestroy later removes the subscriptions made below.
            if (Intent.Extras != null)
                if (Intent.Extras.Get("Finish") != null)
                    if (Intent.Extras.GetBoolean("Finish"))
                    {
                        LogHelper.Verbose(Tag, "Got Finish call");
                        Finish();
                    }

            // The layouts must be set before Initialise looks up views. The behind view is the
            // panel the sliding menu reveals.
            SetContentView(Resource.Layout.Home);
            SetBehindContentView(Resource.Layout.menu_frame);

            LogHelper.Info(Tag, "Subscribing to animals loaded completed event");
            // Subscribing before any sign-in or herd selection starts means no load completion is
            // missed.
            ViewModel.AnimalsLoadComplete += _animalsLoadedEventHandler;

            LogHelper.Verbose(Tag, "Prompt for account from check account - on create");
            // The order matters: service events are hooked up before anything can start a refresh.
            // CheckAccount may sign out before the views are wired.
            RegisterServiceEvents();
            CheckAccount();
            Initialise();
        }

        protected void RegisterServiceEvents()
        {
            // Service callbacks may arrive on other threads, so each handler marshals to the UI
            // thread. The handlers are kept so OnDestroy can remove them from the shared service.
            RefreshService.RefreshStart += _refreshStartHandler = () => RunOnUiThread(AnimateSync);
            // A web error triggers a dialog only for a user-started sync while the device is
            // online. The button is reset in every case.
            RefreshService.RefreshFail += _refreshFailHandler = s => RunOnUiThread(() =>
                                                             {
                                                                 if (_manualSync)
                                                                     if (LookupApplication.IsConnected)
                                                                         SyncFailMINDAWebErrorLoadingHerdsDialog.Show();
                                                                 FinishSync();
                                                             });
            RefreshService.RefreshSuccess += _refreshSuccessHandler = () => RunOnUiThread(FinishSync);
            // A suspended refresh triggers the no-internet dialog only for a user-started sync
            // while offline. The button is reset either way.
            RefreshService.Suspended += _suspendedHandler = () => RunOnUiThread(() =>
                                                            {
                                                                if (_manualSync)
                                                                    if (!LookupApplication.IsConnected)
                                                                        SyncFailNoInternetConnectionDialog.Show();
                                                                FinishSync();
                                                            });
        }

        /// <summary>
        /// Removes every subscription made by this instance, so the shared view model and services
        /// stop calling into a destroyed activity. It then suspends the refresh service.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            LogHelper.Info(Tag, "On Destroy");

            LogHelper.Info(Tag, "Desubscribing to animals loaded completed event");
            ViewModel.AnimalsLoadComplete -= _animalsLoadedEventHandler;

            LogHelper.Info(Tag, "DESUBSCRIBING to sign in completed event");
            // Removing a handler that is not subscribed does nothing, so this is safe even if
            // OnPause already removed it.
            AccountManagerHelper.SignInCompleted -= _signInEventHandler;
            RefreshService.RefreshStart -= _refreshStartHandler;
            RefreshService.RefreshFail -= _refreshFailHandler;
            RefreshService.RefreshSuccess -= _refreshSuccessHandler;
            RefreshService.Suspended -= _suspendedHandler;
            RefreshService.Suspend();

        }

        /// <summary>
        /// Gate example: the user leaves the terms screen without accepting. Then _promptForTC is
        /// false, there is no account, and the terms are unaccepted, so the else branch calls
        /// Finish. On the first resume, or when an account exists, the screen proceeds.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // The find fields are cleared on every resume, so text typed before leaving the screen
            // is not shown again.
            ResetEditTexts();
            // This first call reflects any request already held by the application. It is repeated
            // below once a new request has been read.
            ShowReturnLinkIfNeeded();
            
            // A "returnlink" extra marks a new external request. It is parsed, the link is
            // updated, and the saved activity stack is dropped so RestoreState does not open old
            // screens over the requested animal.
            if(!string.IsNullOrEmpty(Intent.GetStringExtra("returnlink")))
            {
                ReadExternalRequest();
                ShowReturnLinkIfNeeded();
                ClearRestoreStack();
            }

            if (!IsFinishing &&
                ((_promptForAccount && MindaApplicationSettings.AcceptedTermsAndConditions)
                 || _promptForTC ||
                 AccountManagerHelper.GetAccount() != null))
            {

                LogHelper.Verbose(Tag, "Not finishing {0}", !IsFinishing);
                LogHelper.Verbose(Tag, "Accepted terms and prompt for account {0}", _promptForAccount && MindaApplicationSettings.AcceptedTermsAndConditions);
                LogHelper.Verbose(Tag, "Prompt for terms {0}", _promptForTC);
                LogHelper.Verbose(Tag, "Account is not null {0}", AccountManagerHelper.GetAccount() != null);

                // Cleared so that later resumes are decided only by the account and terms
                // conditions.
                _promptForTC = false;
                CheckAccount();
                LogHelper.Info(Tag, "SUBSCRIBING to sign in completed event");
                // This pairs with the removal in OnPause, so sign-in results are handled only
                // while this screen is in front.
                AccountManagerHelper.SignInCompleted += _signInEventHandler;

                // Returns before _promptForAccount is cleared. When the user comes back with the
                // terms accepted, the gate still lets this screen continue.
                if (!MindaApplicationSettings.AcceptedTermsAndConditions)
                {
                    StartActivity(typeof (TermsAndConditionsActivity));
                    return;
                }

                _promptForAccount = false;
                // Reopens the saved screens, then resumes background refreshing and starts the
                // sign-in check, whose result reaches AccountManagerHelper_SignInCompleted.
                RestoreState();
                ViewModel.ResumeRefreshService();
                CheckAccountManager();
            }
            else
            {
                Finish();
            }
        }
        
        private void ReadExternalRequest()
        {
            // A missing or non-numeric animalkey leaves AnimalKey null, so no animal is opened.
            int animalKey;
            LookupApplication.ExternalRequest = new ExternalLookupRequest()
                                                {
                                                    AnimalKey = int.TryParse(Intent.GetStringExtra("animalkey"), out animalKey) ? animalKey : (int?)null,
                                                    ReturnLink = Intent.GetStringExtra("returnlink"),
                                                    HerdBP = Intent.GetStringExtra("herd"),
                                                    FriendlyAppName = Intent.GetStringExtra("friendlyname"),
                                                    Tab = Intent.GetStringExtra("tab")
                                                };
            // The extras are removed so the next OnResume does not read the same request again.
            // The request stays on the application object until it is cleared.
            Intent.RemoveExtra("animalkey");
            Intent.RemoveExtra("returnlink");
            Intent.RemoveExtra("herd");
            Intent.RemoveExtra("friendlyname");
            Intent.RemoveExtra("tab");
        }

        /// <summary>
        /// Shows "Touch to return to" plus the calling app's name when the stored request has a
        /// return link, and hides the link otherwise. The UI work is posted, so the method can be
        /// called from any thread.
        /// </summary>
        private void ShowReturnLinkIfNeeded()
        {
            if (LookupApplication.ExternalRequest != null && !string.IsNullOrEmpty(LookupApplication.ExternalRequest.ReturnLink))
            {
                RunOnUiThread(() =>
                              {
                                  var returnLink = FindViewById<TextView>(Resource.Id.linkReturn);
                                  returnLink.Text = "Touch to return to " + LookupApplication.ExternalRequest.FriendlyAppName;
                                  returnLink.Visibility = ViewStates.Visible;
                              });
            }
            else
            {
                RunOnUiThread(() => FindViewById<TextView>(Resource.Id.linkReturn).Visibility = ViewStates.Gone);
            }
        }
        
        /// <summary>
        /// With SingleTask launch mode, later launches reuse this instance and arrive here.
        /// Replacing Intent lets the following OnResume read the new extras.
        /// </summary>
        protected override void OnNewIntent(Intent newIntent)
        {
            base.OnNewIntent(newIntent);
            Intent = newIntent;
        }
        
        /// <summary>
        /// Checks the herd before opening the animal. If the user lacks access and the device is
        /// online, the herds are downloaded and access is checked again; if offline, the "herd
        /// unavailable" dialog is shown. Still no access shows the permission error. If the animal
        /// is missing from the herd, an online device reloads that herd in the foreground, and
        /// AnimalsLoaded later opens the requested key; offline, the choice between the two dialogs
        /// depends on whether any animals are stored for the herd.
        /// </summary>
        private void LookupAnimal(int animalKey, string animalGroupBPNumber)
        {
            if (!ViewModel.UserHasAccessToHerd(animalGroupBPNumber))
            {
                if (LookupApplication.IsConnected)
                {
                    RunOnUiThread(() =>
                    {
                        FindViewById<View>(Resource.Id.LoadingView).FindViewById<TextView>(Resource.Id.Text).Text = "Loading herds...";
                        FindViewById<View>(Resource.Id.LoadingView).Visibility = ViewStates.Visible;
                    });

                    // This call sits between two posted UI updates: the loading view is shown
                    // before it and hidden after it returns.
                    RefreshService.DownloadHerdsSync();
                    
                    RunOnUiThread(() => FindViewById<View>(Resource.Id.LoadingView).Visibility = ViewStates.Gone);
                }
                else
                {
                    RunOnUiThread(() => HerdUnavailableDialog.Show());
                    return;
                }
            }

            if (!ViewModel.UserHasAccessToHerd(animalGroupBPNumber))
            {
                RunOnUiThread(() => PermissionErrorDialog.Show());
                return;
            }

            if (!ViewModel.AnimalExistsInHerd(animalKey, animalGroupBPNumber))
            {
                if (LookupApplication.IsConnected)
                    SetCurrentHerd(animalGroupBPNumber, true);
                else
                    RunOnUiThread(() =>
                    {
                        if (!ViewModel.AnimalsExistForHerd(animalGroupBPNumber))
                            HerdUnavailableDialog.Show();
                        else
                            AnimalNotFoundDialog.Show();
                    });
                return;
            }

            // For a different herd, SetCurrentHerd starts the load, and AnimalsLoaded opens
            // ExternalRequest.AnimalKey when it finishes. For the current herd, the animal opens
            // at once.
            if (animalGroupBPNumber != MindaApplicationSettings.SelectedHerdBPNumber)
                SetCurrentHerd(animalGroupBPNumber);
            else
                LookupAnimalInCurrentHerd(animalKey, LookupApplication.ExternalRequest != null);
        }

        /// <summary>
        /// Treats a gap of more than 100 pixels between the root view and the content container as
        /// the soft keyboard being open. Example: a root view 1920 tall with a 1100 container gives
        /// 820, so the radio group is shown and keyboardShowing is set.
        /// </summary>
        private void ViewTreeObserver_GlobalLayout(object sender, EventArgs e)
        {
            var root = FindViewById<LinearLayout>(Resource.Id.contentContainer);
            int heightDiff = root.RootView.Height - root.Height;
            if (heightDiff > 100)
            {
                FindViewById<RadioGroup>(Resource.Id.radioGroup).Visibility = ViewStates.Visible;
                keyboardShowing = true;
            }
            else
            {
                FindViewById<RadioGroup>(Resource.Id.radioGroup).Visibility = ViewStates.Gone;
                keyboardShowing = false;
            }
        }

        /// <summary>
        /// Opens an animal only if it exists in the selected herd. The key is passed as a string
        /// extra with an "external" flag, and the animal is added to the recent list before the
        /// view screen starts.
        /// </summary>
        private void LookupAnimalInCurrentHerd(int animalKey, bool externalRequest = false)
        {

            if (!ViewModel.AnimalExistsInHerd(animalKey, MindaApplicationSettings.SelectedHerdBPNumber))
            {
                RunOnUiThread(() => AnimalNotFoundDialog.Show());
                return;
            }
            var viewAnimalIntent = new Intent(this, typeof (ViewAnimalActivity));
            viewAnimalIntent.PutExtra("external", externalRequest);
            viewAnimalIntent.PutExtra(LookupAppConstants.ANIMAL_KEY, animalKey.ToString());

            ViewModel.AddAnimalToRecentAnimals(animalKey);

            StartActivity(viewAnimalIntent);
        }
        
        #endregion

        #region Lifecycle Events

        /// <summary>
        /// Removing the sign-in handler here means sign-in completions raised while another screen
        /// is in front are not acted on by this one.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            LogHelper.Info(Tag, "On Pause");
            LogHelper.Info(Tag, "DESUBSCRIBING to sign in completed event");
            AccountManagerHelper.SignInCompleted -= _signInEventHandler;
        }
        #endregion
        
        /// <summary>
        /// A write-only title that posts to the UI thread, so it can be set from handlers running
        /// on any thread.
        /// </summary>
        private string Title
        {
            set { RunOnUiThread(() =>
                                {
                                    LogHelper.Verbose(Tag,"Setting title to {0}", value);
                                    FindViewById<TextView>(Resource.Id.titleText).Text = value;
                                }); }
        }

        #region MainMenu event handlers

        private void Initialise()
        {
            var syncButton = FindViewById<Button>(Resource.Id.btnSync);
            syncButton.Click += (sender, args) =>
                                {
                                    // The flag is set before StartSync, so the failure handlers
                                    // treat this sync as user-started and show their dialogs.
                                    _manualSync = true;
                                    StartSync();
                                };

            FindViewById<Button>(Resource.Id.btnHerdSelection).Click += (sender, e) =>
            {
                // Toggle opens or closes the sliding menu. The keyboard is hidden only when the
                // menu ends up showing, so it cannot cover the herd list.
                Toggle();
                if (SlidingMenu.IsMenuShowing)
                {
                    var inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    inputManager.HideSoftInputFromWindow(FindViewById<EditText>(Resource.Id.txtCow).WindowToken, HideSoftInputFlags.None);
                }
            };

            FindViewById<TextView>(Resource.Id.version).Text = "MINDA Lookup v" + global::Android.App.Application.Context.PackageManager.GetPackageInfo(global::Android.App.Application.Context.PackageName, 0).VersionName;
            var returnLink = FindViewById<TextView>(Resource.Id.linkReturn);
            returnLink.Click += LookupApplication.ReturnLink_Click;

            var width = Window.WindowManager.DefaultDisplay.Width;

            // Leaves 20% of the screen width of the home content visible while the menu is open.
            // For example, a width of 1080 gives an offset of 216.
            SlidingMenu.BehindOffset = (int)(width*0.2);

            SlidingMenu.FindViewById<TextView>(Resource.Id.signOut).Click += (sender, e) => SignOutConfirmation.Show();

            // The tapped row is read from the adapter by position and opened in the current herd.
            // Any exception, such as a position that no longer matches the data, rebinds the list
            // instead.
            FindViewById<ListView>(Resource.Id.lstAnimals).ItemClick += (sender, args) =>
                                                                         {
                                                                             try
                                                                             {
                                                                                 var animal =
                                                                                     ((RecentAnimalsAdapter) FindViewById
                                                                                                                 <ListView>
                                                                                                                 (
                                                                                                                 Resource
                                                                                                                     .Id
                                                                                                                     .
                                                                                                                     lstAnimals)
                                                                                                                 .Adapter)[
                                                                                         args.Position];
                                                                                 LookupAnimalInCurrentHerd(
                                                                                     animal.AnimalKey);
                                                                             }
                                                                             catch
                                                                             {
                                                                                 BindRecentAnimals();
                                                                             }
                                                                         };
            InitialiseFindAnimal();

            FindViewById<ListView>(Resource.Id.lstAnimals).ChoiceMode = ChoiceMode.Single;

            // Scrolling the recent list hides the keyboard if it is showing, which frees the
            // screen for the list.
            FindViewById<ListView>(Resource.Id.lstAnimals).ScrollStateChanged += (sender, e) =>
            {
                if (keyboardShowing)
                {
                    var inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    inputManager.HideSoftInputFromWindow(FindViewById<EditText>(Resource.Id.txtCow).WindowToken, HideSoftInputFlags.None);
                }
            };
        }

        private void RecentList_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            if (keyboardShowing)
            {
                var inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(FindViewById<EditText>(Resource.Id.txtCow).WindowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Each of the four find fields feeds CowIdentifier_TextChanged, which keeps the view
        /// model's find model and the Next button in step. The lambdas below add upper-casing,
        /// auto-advance between the birth-ID parts, and Delete moving back across parts.
        /// </summary>
        private void InitialiseFindAnimal()
        {
            FindViewById<RadioButton>(Resource.Id.btnToggleView).CheckedChange += ToggleViewButton_Click;
            FindViewById<ImageView>(Resource.Id.btnNext).Enabled = ViewModel.FindAnimalModel.CanNext;
            FindViewById<EditText>(Resource.Id.txtBirthIdParticipant).TextChanged += CowIdentifier_TextChanged;
            FindViewById<EditText>(Resource.Id.txtBirthIdSequence).TextChanged += CowIdentifier_TextChanged;
            FindViewById<EditText>(Resource.Id.txtBirthIdYear).TextChanged += CowIdentifier_TextChanged;
            FindViewById<EditText>(Resource.Id.txtCow).TextChanged += CowIdentifier_TextChanged;

            // The layout observer runs after every layout pass; this is how keyboard visibility is
            // detected.
            FindViewById<RelativeLayout>(Resource.Id.buttons).ViewTreeObserver.GlobalLayout += ViewTreeObserver_GlobalLayout;

            // Writing upper-case text raises TextChanged again, but the second pass finds no
            // lower-case letters, so it does not loop. SetSelection keeps the cursor at the end.
            // At 4 characters, a Done action is sent, which moves focus to the year field.
            FindViewById<EditText>(Resource.Id.txtBirthIdParticipant).TextChanged += (sender, e) =>
            {
                var v = (EditText)sender;
                if (v.Text != v.Text.ToUpper())
                {
                    v.Text = v.Text.ToUpper(); v.SetSelection(v.Text.Length);
                }
                if (v.Text.Length == 4)
                    v.OnEditorAction(ImeAction.Done);
            };
            // Done actions chain the birth-ID parts in order: participant code, then year, then
            // sequence number.
            FindViewById<EditText>(Resource.Id.txtBirthIdParticipant).EditorAction += (sender, e) =>
                                                                                    {
                                                                                        if (e.ActionId == ImeAction.Done)
                                                                                            FindViewById<EditText>(
                                                                                                Resource.Id.txtBirthIdYear).
                                                                                                RequestFocus();
                                                                                    };
            FindViewById<EditText>(Resource.Id.txtBirthIdYear).EditorAction += (sender, e) =>
                                                                               {
                                                                                   if (e.ActionId == ImeAction.Done)
                                                                                       FindViewById<EditText>(
                                                                                           Resource.Id.txtBirthIdSequence).
                                                                                           RequestFocus();
                                                                               };

            // Handled stays false so the Delete key still edits this field. Example: the cursor is
            // at position 0 of the year field. The first Delete arms fieldClear; the next removes
            // the last character of the participant code, puts focus and the cursor at its end,
            // and disarms the flag.
            FindViewById<EditText>(Resource.Id.txtBirthIdYear).KeyPress += (sender, e) =>
            {
                e.Handled = false;
                if (e.KeyCode == Keycode.Del)
                {
                    if (FindViewById<EditText>(Resource.Id.txtBirthIdYear).SelectionStart == 0 && fieldClear)
                    {
                        var editText = FindViewById<EditText>(Resource.Id.txtBirthIdParticipant);
                        if (editText.Text.Length > 0)
                            editText.Text = editText.Text.Remove(editText.Text.Length - 1);
                        fieldClear = false;
                        editText.RequestFocus();
                        editText.SetSelection(editText.Text.Length);
                    }
                    else if (FindViewById<EditText>(Resource.Id.txtBirthIdYear).SelectionStart == 0)
                    {
                        fieldClear = true;
                    }
                }
            };
            // Same back-stepping as the year field, from the sequence number into the year. The
            // fieldClear flag is shared between the two handlers.
            FindViewById<EditText>(Resource.Id.txtBirthIdSequence).KeyPress += (sender, e) =>
            {
                if (e.KeyCode == Keycode.Del)
                {

                    if (FindViewById<EditText>(Resource.Id.txtBirthIdSequence).SelectionStart == 0 && fieldClear)
                    {
                        var editText = FindViewById<EditText>(Resource.Id.txtBirthIdYear);
                        if (editText.Text.Length > 0)
                            editText.Text = editText.Text.Remove(editText.Text.Length - 1);
                        fieldClear = false;
                        editText.RequestFocus();
                        editText.SetSelection(editText.Text.Length);
                    }
                    else if (FindViewById<EditText>(Resource.Id.txtBirthIdSequence).SelectionStart == 0)
                    {
                        fieldClear = true;
                    }

                }
                e.Handled = false;
            };

            // A two-character year sends Done, which moves focus to the sequence field.
            FindViewById<EditText>(Resource.Id.txtBirthIdYear).TextChanged += (sender, e) =>
            {
                if (((EditText)sender).Text.Length == 2)
                    ((EditText)sender).OnEditorAction(ImeAction.Done);
            };

            // Finishing the last birth-ID part, the tag number field, or tapping the Next image
            // all run the same search.
            FindViewById<EditText>(Resource.Id.txtBirthIdSequence).EditorAction += (sender, e) =>
                {
                    if (e.ActionId == ImeAction.Done || e.ActionId == ImeAction.Next)
                        Next();
                };
            FindViewById<EditText>(Resource.Id.txtCow).EditorAction += (sender, e) =>
                {
                    if (e.ActionId == ImeAction.Done || e.ActionId == ImeAction.Next)
                        Next();
                };
            FindViewById<ImageView>(Resource.Id.btnNext).Click += (sender, e) => Next();

            // The form starts in tag-number mode. This also syncs the radio button and the find
            // model's mode.
            ShowCowNumberView();
        }
        
        /// <summary>
        /// Copies every field, not only the sender, into the find model, so CanNext always reflects
        /// all current input.
        /// </summary>
        private void CowIdentifier_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.FindAnimalModel.CowNumber = FindViewById<EditText>(Resource.Id.txtCow).Text;
            ViewModel.FindAnimalModel.BirthIDParticipantCode = FindViewById<EditText>(Resource.Id.txtBirthIdParticipant).Text;
            ViewModel.FindAnimalModel.BirthIDSequenceNumber = FindViewById<EditText>(Resource.Id.txtBirthIdSequence).Text;
            ViewModel.FindAnimalModel.BirthIDYear = FindViewById<EditText>(Resource.Id.txtBirthIdYear).Text;
            FindViewById<ImageView>(Resource.Id.btnNext).Enabled = ViewModel.FindAnimalModel.CanNext;
        }

        private void ToggleViewButton_Click(object sender, RadioButton.CheckedChangeEventArgs e)
        {
            ToggleViews();
        }

        /// <summary>
        /// Example: in tag-number mode (FindByBirthId false, Checked true), unchecking makes both
        /// false, so the birth-ID view is shown. When ShowCowNumberView sets Checked to true
        /// itself, the values differ, so the change it raises does nothing.
        /// </summary>
        private void ToggleViews()
        {
            //checked means toggle view is displaying the cow number view and vice versa
            if (FindViewById<RadioButton>(Resource.Id.btnToggleView).Checked == ViewModel.FindAnimalModel.FindByBirthId)
            {
                if (!ViewModel.FindAnimalModel.FindByBirthId)
                {
                    ShowBirthIdView();
                }
                else
                {
                    ShowCowNumberView();
                }
            }
            FindViewById<ImageView>(Resource.Id.btnNext).Enabled = ViewModel.FindAnimalModel.CanNext;
        }

        /// <summary>
        /// FindAnimalKey is called only when CanNext allows it. A null key shows the not-found
        /// dialog. Unlike LookupAnimalInCurrentHerd, this path sets no "external" flag and does not
        /// add to the recent list.
        /// </summary>
        private void Next()
        {
            var animalKey = ViewModel.FindAnimalModel.CanNext
                                ? ViewModel.FindAnimalModel.FindAnimalKey()
                                : null;

            if (animalKey != null)
            {
                Intent viewAnimalIntent = new Intent(this, typeof(ViewAnimalActivity));
                viewAnimalIntent.PutExtra(LookupAppConstants.ANIMAL_KEY, animalKey.Value.ToString());
                StartActivity(viewAnimalIntent);
            }
            else
            {
                AnimalNotFoundDialog.Show();
            }
        }

        private void ShowCowNumberView()
        {
            ViewModel.FindAnimalModel.FindByBirthId = false;
            FindViewById<RadioButton>(Resource.Id.btnToggleView).Checked = true;
            // The nested small tags shrink the hint text inside the field.
            FindViewById<EditText>(Resource.Id.txtCow).HintFormatted = Html.FromHtml("<small><small><small> Animal Tag Number </small></small></small>");
            FindViewById<EditText>(Resource.Id.txtCow).Visibility = ViewStates.Visible;
            FindViewById<LinearLayout>(Resource.Id.txtBirthId).Visibility = ViewStates.Gone;
            ResetEditTexts();
            FindViewById<EditText>(Resource.Id.txtCow).RequestFocus();

        }

        /// <summary>
        /// The participant field is pre-filled with the current herd's name; the other fields are
        /// cleared. With no current herd, the participant field keeps its existing text.
        /// </summary>
        private void ResetEditTexts()
        {
            if(ViewModel.CurrentHerd != null)
                FindViewById<EditText>(Resource.Id.txtBirthIdParticipant).Text = ViewModel.CurrentHerd.Name;
            FindViewById<EditText>(Resource.Id.txtBirthIdSequence).Text = null;
            FindViewById<EditText>(Resource.Id.txtBirthIdYear).Text = null;
            FindViewById<EditText>(Resource.Id.txtCow).Text = null;
        }

        private void ShowBirthIdView()
        {
            ViewModel.FindAnimalModel.FindByBirthId = true;
            FindViewById<EditText>(Resource.Id.txtCow).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.txtBirthId).Visibility = ViewStates.Visible;
            ResetEditTexts();
            // Focus goes to the year because the participant field is already pre-filled from the
            // herd name.
            FindViewById<EditText>(Resource.Id.txtBirthIdYear).RequestFocus();
            
        }

        #endregion

        #region Refreshes

        /// <summary>
        /// Online, the button animation starts before ForceNext. Offline, only the dialog is shown.
        /// The dialog is posted because the retry buttons call this from thread-pool threads.
        /// </summary>
        private void StartSync()
        {
            if(LookupApplication.IsConnected)
            {
                AnimateSync();
                RefreshService.ForceNext();
            }
            else
            {
                RunOnUiThread(() => SyncFailNoInternetConnectionDialog.Show());
            }
        }

        /// <summary>
        /// A disabled button means a sync animation is already running. Returning early stops
        /// RefreshStart from restarting it after a manual start. The button is dimmed to alpha 100
        /// of 255 and blocked until FinishSync.
        /// </summary>
        private void AnimateSync()
        {
            var syncButton = FindViewById<Button>(Resource.Id.btnSync);
            if (!syncButton.Enabled)
                return;
            syncButton.ClearAnimation();

            if (rotateAboutCenterAnimation == null)
            {
                rotateAboutCenterAnimation = AnimationUtils.LoadAnimation(this, Resource.Animation.rotate);
            }

            RunOnUiThread(() =>
                                    {
                                        syncButton.Clickable = false;
                                        syncButton.StartAnimation(rotateAboutCenterAnimation);
                                        syncButton.Background.SetAlpha(100);
                                        syncButton.Enabled = false;
                                    });
        }

        /// <summary>
        /// Clears the manual flag at once and restores the button on the UI thread. This undoes
        /// each change AnimateSync made.
        /// </summary>
        private void FinishSync()
        {
            var syncButton = FindViewById<Button>(Resource.Id.btnSync);
            _manualSync = false;
            RunOnUiThread(() =>
            {
                syncButton.ClearAnimation();
                syncButton.Enabled = true;
                syncButton.Background.SetAlpha(255);
                syncButton.Clickable = true;
            });
        }

        #endregion

        #region Bind or Reset UI

        /// <summary>
        /// Rebuilds each saved activity in stack order. The class is found by full name in this
        /// assembly, and the intent carries "IsRestore" plus the saved key/value data.
        /// </summary>
        private void RestoreState()
        {
            LogHelper.Info(Tag, "Activity stack count: " + State.Task.ActivityStack.Count);
            var assembly = Assembly.GetAssembly(typeof(HomeActivity));

            foreach (var activityState in State.Task.ActivityStack)
            {
                LogHelper.Info(Tag, "Creating intent for " + activityState.ClassFullName);

                var intentResult = new Intent(ApplicationContext, assembly.GetType(activityState.ClassFullName));
                intentResult.PutExtra("IsRestore", true);

                foreach (var keyValuePair in activityState.Data)
                {
                    intentResult.PutExtra(keyValuePair.Key, keyValuePair.Value);
                }

                StartActivity(intentResult);
            }
        }

        /// <summary>
        /// Replacing the list with an empty one means the next RestoreState starts nothing.
        /// </summary>
        private void ClearRestoreStack()
        {
            State.Task.ActivityStack = new List<ActivityState>();
        }

        /// <summary>
        /// Example: if the device account name is "a" but the stored username is "b", or the name
        /// is blank, the view model is signed out and the saved state is cleared.
        /// </summary>
        private void CheckAccount()
        {
            var currentAccountName = AccountManagerHelper.GetAccountName();
            if (String.IsNullOrWhiteSpace(currentAccountName) || currentAccountName != MindaApplicationSettings.Username)
            {
                ViewModel.SignOut();
                State.Clear();
            }
        }

        /// <summary>
        /// Refreshes the user name, the herd menu and the recent animals. It is called from
        /// AnimalsLoaded after each load.
        /// </summary>
        private void Bind()
        {
            FindViewById<TextView>(Resource.Id.userText).Text = MindaApplicationSettings.UserDisplayName;
            BindMenuHerds();
            BindRecentAnimals();
        }

        /// <summary>
        /// The menu is a plain LinearLayout rebuilt from scratch each time. Each row's view comes
        /// from the adapter, and the click lambda captures that iteration's herd.
        /// </summary>
        private void BindMenuHerds()
        {
            LogHelper.Info(Tag, "Binding menu herds");
            var menu = FindViewById<LinearLayout>(Resource.Id.llMenu);
            menu.RemoveAllViews();
            var adapter = new MenuHerdListAdapter(this, ViewModel.GetHerdsForMenu(), MindaApplicationSettings.SelectedHerdBPNumber);

            for (var i = 0; i < adapter.Count; i++)
            {
                var view = adapter.GetView(i, null, null);
                var herd = adapter[i];
                view.Click += (sender, args) => HerdMenuItem_Click(herd);
                menu.AddView(view);
            }
        }

        /// <summary>
        /// The view model reloads recent animals before a new adapter wraps its list, so the list
        /// shows the current herd's data.
        /// </summary>
        private void BindRecentAnimals()
        {
            LogHelper.Info(Tag, "Binding recent animals");
            //Load recent animals
            ViewModel.LoadRecentAnimals();
            //Create list view
            var recentAnimalsList = FindViewById<ListView>(Resource.Id.lstAnimals);
            var adapter = new RecentAnimalsAdapter(this, ViewModel.RecentAnimals);
            recentAnimalsList.Adapter = adapter;
        }

        #endregion

        #region Menu methods

        /// <summary>
        /// Clears any external request, signs out and updates the title, closes the menu, deletes
        /// the device account and clears the saved state. Setting _promptForAccount lets the next
        /// OnResume pass its gate despite having no account.
        /// </summary>
        private void SignOut()
        {
            LookupApplication.ExternalRequest = null;
            ViewModel.SignOut();
            Title = ViewModel.NavigationTitle;
            Toggle();
            AccountManagerHelper.DeleteAccount(this, TokenType);
            State.Clear();

            _promptForAccount = true;
        }

        #endregion

        #region Misc

        /// <summary>
        /// Online, or with no account, a token request is made, and a loading view is shown when
        /// there is no account yet. Offline with an existing account, the sign-in handler is called
        /// directly, so the screen still proceeds without a network.
        /// </summary>
        private void CheckAccountManager()
        {
            if (LookupApplication.IsConnected || AccountManagerHelper.GetAccount() == null)
            {
                LogHelper.Info(Tag, "Setting up sign in");
                if (AccountManagerHelper.GetAccount() == null)
                {
                    RunOnUiThread(() =>
                    {
                        FindViewById<View>(Resource.Id.LoadingView).FindViewById<TextView>(Resource.Id.Text).Text = "Signing in...";
                        LogHelper.Verbose(Tag, "Showing sign in loading screen");
                        FindViewById<View>(Resource.Id.LoadingView).Visibility = ViewStates.Visible;
                    });

                }

                AccountManagerHelper.GetAuthToken(this, TokenType, true, true);

            }
            else
            {
                AccountManagerHelper_SignInCompleted(this, new SignInCompletedEventArgs(false, false, AccountManagerHelper.GetAccount() != null));
            }
        }

        /// <summary>
        /// Shows the loading view when no animals are stored for the herd or when a foreground load
        /// is asked for. The view stays up until AnimalsLoaded hides it after the view model's load
        /// event.
        /// </summary>
        private void SetCurrentHerd(string animalGroupBPNumber, bool foreground = false)
        {
            LogHelper.Verbose(Tag, "Setting current herd to {0}", animalGroupBPNumber);
            if (!ViewModel.AnimalsExistForHerd(animalGroupBPNumber) || foreground)
            {
                RunOnUiThread(() =>
                {
                    FindViewById<View>(Resource.Id.LoadingView).FindViewById<TextView>(Resource.Id.Text).Text = "Loading animals...";
                    LogHelper.Verbose(Tag, "Loading layout is visible");
                    FindViewById<View>(Resource.Id.LoadingView).Visibility = ViewStates.Visible;
                });
            }
            ViewModel.SelectHerd(animalGroupBPNumber, foreground);
            LogHelper.Verbose(Tag, "Animals exist for herd {0}", ViewModel.AnimalsExistForHerd(animalGroupBPNumber).ToString());
        }


        #endregion

        #region AlertDialogsBuilders

        /// <summary>
        /// Each dialog below is built on first use and reused afterwards. Their texts come from the
        /// view model.
        /// </summary>
        AlertDialog _herdUnavailableDialog;
        public AlertDialog HerdUnavailableDialog
        {
            get
            {
                if (_herdUnavailableDialog == null)
                {
                    var builder = DialogContentHelper.GetBuilder(ViewModel.HerdUnavailableDialog, this, (sender, args) =>
                                                                                      {
                                                                                          // On OK, control goes back to the calling app if
                                                                                          // there is an external request. With no current
                                                                                          // herd, the selected herd is also cleared and herd
                                                                                          // selection is opened.
                                                                                          if (LookupApplication.ExternalRequest != null)

                                                                                              LookupApplication.ReturnLink_Click(null, new EventArgs());

                                                                                          if (ViewModel.CurrentHerd == null)
                                                                                          {
                                                                                              MindaApplicationSettings
                                                                                                  .SelectedHerdBPNumber = null;
                                                                                              StartActivity(
                                                                                                  typeof(
                                                                                                      HerdSelectionActivity));
                                                                                          }
                                                                                      }, null);
                    _herdUnavailableDialog = builder.Create();
                }

                return _herdUnavailableDialog;
            }
        }

        AlertDialog _signOutConfirmation;
        public AlertDialog SignOutConfirmation
        {
            get
            {
                if (_signOutConfirmation == null)
                {
                    // Confirming runs SignOut; cancelling does nothing.
                    var builder = DialogContentHelper.GetBuilder(ViewModel.SignOutDialog, this, (sender, args) => SignOut(), (sender, args) => { });
                    _signOutConfirmation = builder.Create();
                }

                return _signOutConfirmation;
            }
        }

        AlertDialog _noAnimalsDialog;
        public AlertDialog NoAnimalsDialog
        {
            get
            {
                if (_noAnimalsDialog == null)
                {
                    // On OK, herd selection opens only when there is no current herd; otherwise
                    // the dialog just closes.
                    var builder = DialogContentHelper.GetBuilder(ViewModel.NoAnimalsDialog, this, (sender, args) =>
                                                                                  {
                                                                                      LogHelper.Verbose(Tag, "Loading Herd selection view");
                                                                                      if (ViewModel.CurrentHerd == null)
                                                                                      {
                                                                                          StartActivity(typeof(HerdSelectionActivity));
                                                                                      }
                                                                                  }, null);
                    _noAnimalsDialog = builder.Create();
                }

                return _noAnimalsDialog;
            }
        }

        AlertDialog _noInternetConnectionDialog;
        public AlertDialog SyncFailNoInternetConnectionDialog
        {
            get
            {
                if (_noInternetConnectionDialog == null)
                {
                    // The retry runs on a thread pool thread and leaves _manualSync as FinishSync
                    // left it. A repeated suspension then shows no dialog, though StartSync still
                    // shows one if the device is offline.
                    var builder = DialogContentHelper.GetBuilder(ViewModel.NoInternetConnectionDialog, this, (sender, args) =>
                    {
                        System.Threading.ThreadPool.QueueUserWorkItem(context => StartSync());
                    }, null);
                    _noInternetConnectionDialog = builder.Create();
                }

                return _noInternetConnectionDialog;
            }
        }

        AlertDialog _mindaWebServiceError;
        public AlertDialog SyncFailMINDAWebErrorLoadingHerdsDialog
        {
            get
            {
                if (_mindaWebServiceError == null)
                {
                    var builder = DialogContentHelper.GetBuilder(ViewModel.MINDAWebErrorLoadingHerdsDialog, this, (sender, args) =>
                    {
                        // This retry sets _manualSync, so another web failure shows this dialog
                        // again.
                        System.Threading.ThreadPool.QueueUserWorkItem(context => {
                            _manualSync = true;
                            StartSync();
                        });
                    }, null);
                    _mindaWebServiceError = builder.Create();
                }

                return _mindaWebServiceError;
            }
        }

        AlertDialog _permissionError;
        public AlertDialog PermissionErrorDialog
        {
            get
            {
                if (_permissionError == null)
                {
                    // Uses the view model's HerdNotFoundDialog text. On OK, control goes back to
                    // the calling app if there is an external request.
                    var builder = DialogContentHelper.GetBuilder(ViewModel.HerdNotFoundDialog, this, (sender, args) =>
                    {
                        if(LookupApplication.ExternalRequest != null)
                            LookupApplication.ReturnLink_Click(null, new EventArgs());
                    }, null);
                    _permissionError = builder.Create();
                }

                return _permissionError;
            }
        }

        AlertDialog _animalNotFound;
        public AlertDialog AnimalNotFoundDialog
        {
            get
            {
                if (_animalNotFound == null)
                {
                    var builder = DialogContentHelper.GetBuilder(ViewModel.AnimalNotFoundDialog, this, (sender, args) =>
                    {
                        if (LookupApplication.ExternalRequest != null)
                            LookupApplication.ReturnLink_Click(null, new EventArgs());
                    }, null);
                    _animalNotFound = builder.Create();
                }

                return _animalNotFound;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Disabled herds are ignored. Offline with no stored animals, a new, uncached dialog is
        /// shown whose OK repeats this same check. Otherwise the menu closes and the herd is loaded
        /// only if it differs from the current one.
        /// </summary>
        private void HerdMenuItem_Click(MenuHerd herd)
        {
            if (!herd.IsEnabled) return;
            if (!ViewModel.AnimalsExistForHerd(herd.AnimalGroupBPNumber) && !LookupApplication.ConnectivityService.IsConnected)
            {
                var builder = DialogContentHelper.GetBuilder(ViewModel.NoInternetConnectionDialog, this,
                                                             (sender, args) => HerdMenuItem_Click(herd), null);
                var dialog = builder.Create();
                dialog.Show();
                return;
            }

            Toggle();
            if (ViewModel.CurrentHerd == null || ViewModel.CurrentHerd.AnimalGroupBPNumber != herd.AnimalGroupBPNumber)
                SetCurrentHerd(herd.AnimalGroupBPNumber);
        }

        #endregion

        #region EventHandlers
        /// <summary>
        /// Runs on the UI thread and always rebinds, sets the title and hides the loading view
        /// before deciding what to show. The order of decisions: load failed, then herd has no
        /// animals, then a pending external animal key is opened.
        /// </summary>
        private void AnimalsLoaded(object sender, AnimalsLoadedEventArgs e)
        {
            RunOnUiThread(() =>
            {
                LogHelper.Verbose(Tag, "Animals have been loaded");
                Bind();
                Title = ViewModel.NavigationTitle;
                if (FindViewById<View>(Resource.Id.LoadingView).Visibility == ViewStates.Visible)
                    FindViewById<View>(Resource.Id.LoadingView).Visibility = ViewStates.Gone;
                if (!e.AnimalsLoaded)
                {

                    HerdUnavailableDialog.Show();
                    return;
                }
                if (!ViewModel.AnimalsExistForCurrentHerd())
                {
                    NoAnimalsDialog.Show();
                    return;
                }
                if (LookupApplication.ExternalRequest != null && LookupApplication.ExternalRequest.AnimalKey != null)
                {
                    LookupAnimalInCurrentHerd(LookupApplication.ExternalRequest.AnimalKey.Value, true);
                }
            });
        }

        
        /// <summary>
        /// Decides the next step after sign-in. An exception hides the loading view and re-arms the
        /// account prompt, but the checks below still run.
        /// </summary>
        private void AccountManagerHelper_SignInCompleted(object sender, SignInCompletedEventArgs e)
        {
            _checkingAccount = false;

            if (e.Exception)
            {
                RunOnUiThread(() =>
                              {
                                  var loadingView = FindViewById<View>(Resource.Id.LoadingView);
                                  loadingView.Visibility = ViewStates.Gone;
                              });

                _promptForAccount = true;
            }

            LogHelper.Info(Tag, "Sign in completed");

            // Only null sends the user to herd selection and drops the external request. An empty
            // or whitespace value skips both herd branches and continues to the lookup or bind
            // step.
            if (MindaApplicationSettings.SelectedHerdBPNumber == null)
            {
                LookupApplication.ExternalRequest = null;
                _promptForAccount = true;
                LogHelper.Info(Tag, "No herd selected showing herd selection screen");
                StartActivity(typeof(HerdSelectionActivity));
                return;
            }

            // When the selected herd differs from the loaded one, it is loaded first.
            // AnimalsLoaded then binds and opens any external animal.
            if (!string.IsNullOrWhiteSpace(MindaApplicationSettings.SelectedHerdBPNumber) && (ViewModel.CurrentHerd == null || ViewModel.CurrentHerd.AnimalGroupBPNumber != MindaApplicationSettings.SelectedHerdBPNumber))
            {
                SetCurrentHerd(MindaApplicationSettings.SelectedHerdBPNumber);
                return;
            }

            if (LookupApplication.ExternalRequest != null && LookupApplication.ExternalRequest.AnimalKey != null)
            {
                ViewModel.TrackExternalAnimalLookup(LookupApplication.ExternalRequest.FriendlyAppName);
                LookupAnimal(LookupApplication.ExternalRequest.AnimalKey.Value, LookupApplication.ExternalRequest.HerdBP);
            }
            else
            {
                // With no external lookup, a successful load is simulated so the screen binds its
                // current data.
                AnimalsLoaded(this, new AnimalsLoadedEventArgs(true));
            }
        }

        #endregion
    }
}
