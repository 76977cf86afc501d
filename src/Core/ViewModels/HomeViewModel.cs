/*
 * Drives the home screen: it holds the selected herd, the recent-animals list and the dialog
 * texts, and it passes sign-in, sign-out, analytics and lookup queries to the injected services.
 * Construction restores the herd saved in settings only when animals for it are already stored. It
 * then starts the refresh service and loads recent animals. SelectHerd saves the new herd number
 * to settings. It then either switches at once while a refresh runs in the background, or
 * downloads first on a pool thread and switches afterwards. Both paths end in OnAnimalsLoaded,
 * which raises AnimalsLoadComplete and copies CurrentHerd into the shared FindAnimalViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDASuite.Core;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDALookup.Core.Events;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
    public class HomeViewModel
    {
        /// <summary>
        /// Log tag made by joining the suite tag, the lookup app tag and the class name with single
        /// spaces. Each LogHelper call in this class uses it.
        /// </summary>
        private readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, "HomeViewModel");
        private MindaApplicationSettings _settings;
        private IQueryService _queryService;
        private RefreshHerdsAndAnimalsService _refreshService;
        private ICredentialsService _credentialsService;
        private IMindaAuthorizationService _mindaAuthorizationService;
        private IAnalyticsService _analyticsService;
        /// <summary>
        /// OnAnimalsLoaded assigns CurrentHerd to this model, so the find-animal model follows each
        /// completed herd selection.
        /// </summary>
        public FindAnimalViewModel FindAnimalModel;

        public HomeViewModel(MindaApplicationSettings settings, IQueryService queryService, RefreshHerdsAndAnimalsService refreshService, ICredentialsService credentialsService, IMindaAuthorizationService mindaAuthorizationService, IAnalyticsService analyticsService, FindAnimalViewModel findAnimalModel)
        {
            FindAnimalModel = findAnimalModel;
            _settings = settings;
            _queryService = queryService;
            _refreshService = refreshService;
            _credentialsService = credentialsService;
            _mindaAuthorizationService = mindaAuthorizationService;
            _analyticsService = analyticsService;

            // If no animals are stored for the saved herd number, CurrentHerd stays null and
            // NavigationTitle shows "No Herd Selected". The saved number itself is not cleared
            // here.
            if (_queryService.AnimalsExistForHerd(settings.SelectedHerdBPNumber))
            {
                CurrentHerd = _queryService.GetHerd(settings.SelectedHerdBPNumber);
            }
            refreshService.Start();

            LoadRecentAnimals();
        }

        public Herd CurrentHerd { get; private set; }

        public event EventHandler<AnimalsLoadedEventArgs> AnimalsLoadComplete;

        /// <summary>
        /// Joins the herd name and the customer name with one space, so "Herd 1" and "Farm A" give
        /// "Herd 1 Farm A".
        /// </summary>
        public string NavigationTitle
        {
            get
            {
                if (CurrentHerd == null)
                {
                    return "No Herd Selected";
                }
                else
                {
                    return CurrentHerd.Name + " " + CurrentHerd.CustomerName;
                }
            }
        }

        public List<MenuHerd> GetHerdsForMenu()
        {
            var herds = _queryService.GetHerdsForMenu();

            return herds.ToList();
        }

        public List<RecentAnimal> RecentAnimals { get; private set; }

        /// <summary>
        /// SelectHerd and SignOut clear the stored recent animals through the query service but do
        /// not reassign this list. It keeps its old contents until this method runs again.
        /// </summary>
        public void LoadRecentAnimals()
        {
            RecentAnimals = _queryService.GetRecentAnimals().ToList();
        }

        /// <summary>
        /// Checks the herd by its AnimalGroupBPNumber. When there is no herd, or no stored animals
        /// for it, CurrentHerd is also dropped, so a false result leaves the title on the no-herd
        /// text.
        /// </summary>
        public bool AnimalsExistForCurrentHerd()
        {
            if (CurrentHerd == null || !_queryService.AnimalsExistForHerd(CurrentHerd.AnimalGroupBPNumber))
            {
                ClearHerd();
                return false;
            }

            return true;
        }

        public void TrackExternalAnimalLookup(string source)
        {
            _analyticsService.TrackEvent(LookupAppConstants.TAG, _settings.UserID, _settings.SelectedHerdBPNumber, "external_animal_lookup", source);
        }

        /// <summary>
        /// Access is judged only by whether the query service returns a herd for the number. A null
        /// result counts as no access.
        /// </summary>
        public bool UserHasAccessToHerd(string animalGroupBPNumber)
        {
            var herd = _queryService.GetHerd(animalGroupBPNumber);

            return herd != null;
        }

        public bool AnimalsExistForHerd(string animalGroupBPNumber)
        {
            return _queryService.AnimalsExistForHerd(animalGroupBPNumber);
        }

        public bool AnimalExistsInHerd(int animalKey, string animalGroupBPNumber)
        {
            return _queryService.AnimalExistsInHerd(animalKey, animalGroupBPNumber);
        }

        public void SignIn()
        {
            _mindaAuthorizationService.SignIn();
        }

        /// <summary>
        /// The herd, its selection and recent animals are cleared before sign-out, so no data from
        /// the previous user is left when the next user signs in.
        /// </summary>
        public void SignOut()
        {
            ClearHerd();
            _settings.SelectedHerdBPNumber = null;
            _queryService.ClearRecentAnimals();
            // Local herd, setting and recent animals are reset before the authorization service is
            // called. They stay reset even if that call throws.
            _mindaAuthorizationService.SignOut();
        }

        public void ClearHerd()
        {
            CurrentHerd = null;
        }

        /// <summary>
        /// Null, empty or whitespace numbers throw ArgumentException before settings change.
        /// Passing foreground as true forces the download path even when animals are already
        /// stored.
        /// </summary>
        public void SelectHerd(string animalGroupBPNumber, bool foreground = false)
        {
            if (string.IsNullOrWhiteSpace(animalGroupBPNumber))
            {
                throw new ArgumentException("Need a valid animal group bp number");
            }

            // The number is saved before any loading starts, so settings point at the new herd
            // while it downloads. Only the failure path below writes it back.
            _settings.SelectedHerdBPNumber = animalGroupBPNumber;

            // Stored animals and not foreground: a full refresh is queued on a pool thread, but
            // the herd switches and the event reports true right away, without waiting for that
            // refresh.
            if (AnimalsExistForHerd(animalGroupBPNumber) && ! foreground)
            {
                LogHelper.Verbose(TAG, "Animals already exist for the currently selected herd.");
                ThreadPool.QueueUserWorkItem(context =>
                {
                    try
                    {
                        _refreshService.JustDoIt();
                        LogHelper.Verbose(TAG, "Downloaded animals.");
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(TAG, "Error on loading animals: " + ex.Message);
                    }
                });

                // Recent animals are cleared only when switching from one herd to a different one.
                // Reselecting the same herd, or selecting with no current herd, keeps them.
                if (CurrentHerd != null && CurrentHerd.AnimalGroupBPNumber != animalGroupBPNumber)
                {
                    _queryService.ClearRecentAnimals();
                }

                CurrentHerd = _queryService.GetHerd(animalGroupBPNumber);

                OnAnimalsLoaded(true);
            }
            else
            {
                LogHelper.Verbose(TAG, "No animals exist for the currently selected herd.");
                // On this path the download, the herd switch and the event all run on a pool
                // thread. AnimalsLoadComplete handlers are therefore called on that thread, not
                // the caller's.
                ThreadPool.QueueUserWorkItem(context =>
                {
                    try
                    {
                        _refreshService.DownloadAnimalsSync(animalGroupBPNumber);

                        // If the download completes but stores no animals, CurrentHerd stays as it
                        // was and the event still reports true.
                        if (_queryService.AnimalsExistForHerd(animalGroupBPNumber))
                        {
                            if (CurrentHerd != null && CurrentHerd.AnimalGroupBPNumber != animalGroupBPNumber)
                            {
                                _queryService.ClearRecentAnimals();
                            }

                            CurrentHerd = _queryService.GetHerd(animalGroupBPNumber);
                        }
                        
                        OnAnimalsLoaded(true);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(TAG, "Error on loading animals: {0}", ex);

                        // Failure trace: with herd "A" current and "B" requested, settings go back
                        // to "A", or to null if no herd was current. Then OnAnimalsLoaded(false)
                        // clears CurrentHerd and reports false.
                        _settings.SelectedHerdBPNumber = CurrentHerd == null ? null : CurrentHerd.AnimalGroupBPNumber;
                        OnAnimalsLoaded(false);
                    }
                });
            }
        }

        /// <summary>
        /// On failure the herd is cleared before the event is raised. FindAnimalModel receives
        /// CurrentHerd only after every handler has returned.
        /// </summary>
        private void OnAnimalsLoaded(bool animalsLoaded)
        {
            if (!animalsLoaded)
            {
                ClearHerd();
            }

            // Copying the delegate to a local keeps the null check and the call on the same value,
            // even if a handler unsubscribes on another thread in between.
            var eventHandler = AnimalsLoadComplete;

            if (eventHandler != null)
            {
                eventHandler(this, new AnimalsLoadedEventArgs(animalsLoaded));
            }

            FindAnimalModel.CurrentHerd = CurrentHerd;
        }

        /// <summary>
        /// True when the credentials service holds a non-empty username that differs from the one
        /// in settings. An empty or null stored username always gives false.
        /// </summary>
        public bool NotAuthenticatedWithSharedAccount
        {
            get
            {
                return
                    !string.IsNullOrEmpty(_credentialsService.Username) &&
                    _settings.Username != _credentialsService.Username;
            }
        }

        /// <summary>
        /// Each dialog property builds a new DialogContent on every read. Dialogs with a single
        /// button leave NegativeButtonText unset.
        /// </summary>
        public DialogContent NoInternetConnectionDialog
        {
            get
            {
                return new DialogContent
                {
                    Title = "Error",
                    Message = "MINDA Lookup can't connect to the internet to download this herd.",
                    PositiveButtonText = "Retry",
                    NegativeButtonText = "Cancel"
                };
            }
        }

        public DialogContent HerdUnavailableDialog
        {
            get
            {
                return new DialogContent
                {
                    Title = "Herd Unavailable",
                    Message = "This herd is not currently available.",
                    PositiveButtonText = "OK"
                };
            }
        }

        public DialogContent SignOutDialog
        {
            get
            {
                return new DialogContent
                {
                    Title = "Confirmation Required",
                    Message = "Are you sure you wish to sign out?",
                    PositiveButtonText = "Sign Out",
                    NegativeButtonText = "No"
                };
            }
        }

        public DialogContent NoAnimalsDialog
        {
            get
            {
                return new DialogContent
                {
                    Title = "Herd Unavailable",
                    Message = "This herd has no eligible animals.",
                    PositiveButtonText = "OK"
                };
            }
        }

        public DialogContent MINDAWebErrorLoadingHerdsDialog
        {
            get
            {
                return new DialogContent
                {
                    Title = "Error",
                    Message = "MINDA on the web has encountered an error and is currently unable to load your herds.",
                    PositiveButtonText = "Retry",
                    NegativeButtonText = "Cancel",
                };
            }
        }

        public DialogContent MINDAWebErrorDialog
        {
            get
            {
                return new DialogContent
                {
                    Title = "Error",
                    Message = "The MINDA on the web service has encountered an error and is currently unable to log you in.",
                    PositiveButtonText = "Retry",
                    NegativeButtonText = "Cancel",
                };
            }
        }

        public DialogContent AnimalNotFoundDialog
        {
            get
            {
                return new DialogContent
                {
                    Title = "Invalid Cow ID",
                    Message = "Cow ID does not exist in the current herd.",
                    PositiveButtonText = "OK"
                };
            }
        }

        public DialogContent HerdNotFoundDialog
        {
            get
            {
                return new DialogContent
                {
                    Title = "Invalid Herd",
                    Message = "You do not have permission to access this herd.",
                    PositiveButtonText = "OK"
                };
            }
        }

        /// <summary>
        /// Only the stored list is updated. RecentAnimals keeps its current contents until
        /// LoadRecentAnimals runs.
        /// </summary>
        public void AddAnimalToRecentAnimals(int animalKey)
        {
            _queryService.AddToRecentAnimals(animalKey);
        }

        public void ResumeRefreshService()
        {
            _refreshService.Resume();
        }
    }
}
