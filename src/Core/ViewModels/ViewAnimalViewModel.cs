/*
 * Loads one animal for display and hands it to the four tab view models supplied through the
 * constructor. GetAnimal queries the animal, assigns the same instance to every tab, then records
 * a view event for analytics. The tabs hold only that reference, so they see whichever animal
 * GetAnimal last loaded. Title, AnimalIsMale and TrackTabView read the Animal property, so they
 * reflect the last load or a direct assignment.
 */
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
    public class ViewAnimalViewModel
    {
        IQueryService _queryService;
        IAnalyticsService _analyticsService;
        MindaApplicationSettings _settings;

        /// <summary>
        /// Log tag joining the suite tag, the lookup app tag and this class name; it prefixes every
        /// stopwatch label and log line here.
        /// </summary>
        readonly string TAG = string.Format("{0} {1} {2}", MINDASuite.Core.Domain.AppConstants.TAG, LookupAppConstants.TAG, "ViewAnimalViewModel");

        public ViewAnimalViewModel(IQueryService queryService, IAnalyticsService analyticsService, MindaApplicationSettings settings,EssentialsViewModel essentialsViewModel, ProductionViewModel productionViewModel, ReproductionViewModel reproductionViewModel, HealthViewModel healthViewModel)
        {
            _queryService = queryService;
            _analyticsService = analyticsService;
            _settings = settings;
            EssentialsViewModel = essentialsViewModel;
            ProductionViewModel = productionViewModel;
            ReproductionViewModel = reproductionViewModel;
            HealthViewModel = healthViewModel;
        }
        public Animal Animal { get; set; }

        public EssentialsViewModel EssentialsViewModel { get; private set; }
        public ProductionViewModel ProductionViewModel { get; private set; }
        public ReproductionViewModel ReproductionViewModel { get; private set; }
        public HealthViewModel HealthViewModel { get; private set; }


        public string Title
        {
            get
            {
                if (Animal == null)
                {
                    return string.Empty;
                }
                // Bull or Cow, followed by the management number when present, otherwise the birth
                // ID; empty when no animal is loaded.
                return string.Format("{0} {1}", AnimalIsMale ? "Bull" : "Cow", Animal.ManagementNumber.HasValue ? Animal.ManagementNumber.ToString() : Animal.BirthId);
            }
        }


        /// <summary>
        /// A key of zero or less skips the query and sets Animal to null, which still clears the
        /// animal on every tab. The nested stopwatches time the whole load and the database query
        /// separately.
        /// </summary>
        public void GetAnimal(int animalKey)
        {
            using (new LoggingStopwatch(string.Format("{0} {1}",TAG,"Get Animal")))
            {
                using (new LoggingStopwatch(string.Format("{0} {1}", TAG, "Get Animal - Database Query")))
                    Animal = animalKey > 0 ? _queryService.GetAnimal(animalKey) : null;

                EssentialsViewModel.Animal = Animal;
                ProductionViewModel.Animal = Animal;
                ReproductionViewModel.Animal = Animal;
                HealthViewModel.Animal = Animal;
            }

            using (new LoggingStopwatch(string.Format("{0} {1}", TAG, "Analytics")))
            {
                // No event is tracked when no animal was found, and a missing analytics service is
                // logged as an error rather than thrown.
                if (Animal != null)
                {
                    if (_analyticsService != null)
                    {
                        LogHelper.Verbose(TAG, "Tracking view of animal");
                        _analyticsService.TrackEvent(LookupAppConstants.TAG, _settings.UserID, Animal.AnimalGroupBPNumber, "lookup_animal", "view");
                    }
                    else
                    {
                        LogHelper.Error(TAG, "Analytics service is null");
                    }
                }
            }
        }

        public bool AnimalIsMale
        {
            get
            {
                if(Animal == null)
                {
                    return false;
                }
                return Animal.Sex == Sex.Male;
            }
        }

        /// <summary>
        /// Reads Animal.AnimalGroupBPNumber without a null check, so an animal must already be
        /// loaded; the tab's Description() text is sent as the event value.
        /// </summary>
        public void TrackTabView(Tab viewedTab)
        {
            if(_analyticsService != null)
            {
                LogHelper.Verbose(TAG, "Tracking view of tab");
                _analyticsService.TrackEvent(LookupAppConstants.TAG, _settings.UserID, Animal.AnimalGroupBPNumber, "view_tab", viewedTab.Description());
            }
            else
            {
                LogHelper.Error(TAG, "Analytics service is null");
            }
        }
    }
}
