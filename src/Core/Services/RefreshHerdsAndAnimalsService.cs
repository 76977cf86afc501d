/*
 * Runs a background refresh that replaces the locally stored herds, and then the animals of the
 * selected herd, with data fetched from the lookup API. JustDoIt drives each run: it raises
 * RefreshStart, checks sign-in, calls DownloadHerdsSync and, when settings name a herd,
 * DownloadAnimalsSync, then raises RefreshFail or RefreshSuccess. Herds are mapped to Herd
 * entities, then cleared and reinserted. Animals are mapped to Animal entities with
 * characteristics and herd test data, and their matings, calvings and treatments are flattened
 * into separate lists. All storage goes through the query service, and each animal-side update is
 * scoped by the herd's AnimalGroupBPNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDALookup.Core.WebService;
using DORVIREN.MINDASuite.Core.Services;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDALookup.Core.WebService.DTO;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.WebService.DTO;
using DORVIREN.MINDASuite.Core.Domain.Model;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDASuite.Core.Domain;

namespace DORVIREN.MINDALookup.Core.Services
{
	public class RefreshHerdsAndAnimalsService : BackgroundWorker
	{
		/// <summary>
		/// _classname is a const, so it already has its value when this instance field initializer
		/// runs, even though it is declared below. TAG prefixes the stopwatch labels and the count
		/// log in DownloadAnimalsSync.
		/// </summary>
		private readonly string TAG = string.Format("{0} {1} {2}", AppConstants.TAG, LookupAppConstants.TAG, _classname);
		private const string _classname = "RefreshHerdsAndAnimalsService";
		/// <summary>
		/// Each run raises RefreshStart first. When JustDoIt returns normally, it then raises
		/// exactly one of RefreshSuccess or RefreshFail. RefreshFail carries either "Not Signed In"
		/// or the full exception text.
		/// </summary>
		public event Action RefreshStart;
		public event Action RefreshSuccess;
		public event Action<string> RefreshFail;

		IMindaLookupAPIService _mindaLookupAPIService;
		IQueryService _queryService;
		/// <summary>
		/// Read on every run, so a change to SelectedHerdBPNumber takes effect at the next refresh.
		/// </summary>
		MindaApplicationSettings _settings;
		IMindaAuthorizationService _mindaAuthorizationService;

		/// <summary>
		/// Each raiser copies the delegate to a local before the null check. A handler removed on
		/// another thread between the check and the call therefore cannot cause a null invocation.
		/// </summary>
		void OnRefreshStart() { var handler = RefreshStart; if (handler != null) handler(); }
		void OnRefreshSuccess() { var handler = RefreshSuccess; if (handler != null) handler(); }
		void OnRefreshFail(string message) { var handler = RefreshFail; if (handler != null) handler(message); }

		/// <summary>
		/// Hands the base class its name, an eight-hour TimeSpan and 5000, then stores the four
		/// dependencies that JustDoIt and the download methods use.
		/// </summary>
		public RefreshHerdsAndAnimalsService(
			IMindaLookupAPIService mindaLookupAPIService,
			IQueryService queryService,
			MindaApplicationSettings settings,
			IMindaAuthorizationService mindaAuthorizationService)
			: base(_classname, TimeSpan.FromHours(8), 5 * 1000)
		{
			_mindaLookupAPIService = mindaLookupAPIService;
			_queryService = queryService;
			_settings = settings;
			_mindaAuthorizationService = mindaAuthorizationService;
		}

		/// <summary>
		/// Two independent try blocks keep herd and animal failures apart. A herd failure logs,
		/// reports and returns before animals are touched. An animal failure leaves the freshly
		/// stored herds in place. RefreshSuccess is reached only when both steps finish, or when
		/// herds succeed and no herd is selected.
		/// </summary>
		public override void JustDoIt()
		{
			OnRefreshStart();
			// Blocks the calling thread for 2000 ms after RefreshStart and before any other work.
			System.Threading.Thread.Sleep(2000);
			// Without sign-in nothing is downloaded or cleared, and subscribers receive the
			// literal message "Not Signed In".
			if (!_mindaAuthorizationService.IsAuthenticated)
			{
				LogHelper.Info(_classname, "Not Signed In");
				OnRefreshFail("Not Signed In");
				return;
			}

			try
			{
				LogHelper.Verbose(_classname, "Downloading Herds");
				DownloadHerdsSync();
			}
			catch (Exception ex)
			{
				LogHelper.Error(_classname, "Downloading Herds failed: " + ex.Message + "\r\n" + ex.StackTrace);
				// ex.ToString() includes the exception type, message and stack trace, so
				// subscribers get more detail than the log line's message-plus-trace.
				OnRefreshFail(ex.ToString());
				return;
			}

			try
			{
				// Only null skips the animal step. An empty string is passed on to GetAnimals
				// unchanged.
				if (_settings.SelectedHerdBPNumber != null)
				{
					LogHelper.Verbose(_classname, "Downloading Animals");
					DownloadAnimalsSync(_settings.SelectedHerdBPNumber);
				}
			}
			catch (Exception ex)
			{
				LogHelper.Error(_classname, "Downloading Animals failed: " + ex.Message + "\r\n" + ex.StackTrace);
				OnRefreshFail(ex.ToString());
				return;
			}

			OnRefreshSuccess();
		}

		/// <summary>
		/// Public, so it can also be called outside JustDoIt. Exceptions are not caught here and
		/// propagate to the caller.
		/// </summary>
		public void DownloadHerdsSync()
		{
			LogHelper.Verbose(_classname, "Downloading herds");
			var herds = _mindaLookupAPIService.GetUserHerds();

			LogHelper.Verbose(_classname, "Processing downloaded herds");
			// Built in full before the delete, so a null Name, AnimalGroupBPNumber or CustomerName
			// throws in a Trim call while the old herds are still stored.
			var herdsList = herds
				.Select(x => new Herd 
				{
					Name = x.Name.Trim(),
					AnimalGroupBPNumber = x.AnimalGroupBPNumber.Trim(),
					CustomerName = x.CustomerName.Trim()
				}).ToList();

			LogHelper.Verbose(_classname, "Clearing previous herds");
			// From here until the insert finishes the herd table is empty.
			_queryService.DeleteAllHerds();

			LogHelper.Verbose(_classname, "Persisting herds to database");
			// If InsertAllHerds throws, the exception leaves this method after DeleteAllHerds has
			// already run.
			using (new LoggingStopwatch()) { _queryService.InsertAllHerds(herdsList); };
		}

		/// <summary>
		/// Fetches one herd's animals and maps each DTO to an Animal with AnimalCharacteristics and
		/// HerdTestInfo. It then passes animals, matings, calvings and treatments to the query
		/// service, each call given animalGroupBPNumber. Nested LoggingStopwatch scopes time the
		/// whole sync, the mapping loop, and each database call.
		/// </summary>
		public void DownloadAnimalsSync(string animalGroupBPNumber)
		{
			using (new LoggingStopwatch(TAG + " " + "Total Animal Sync"))
			{
				LogHelper.Info(_classname, "Downloading animals");
				// animals is enumerated several times below: by the loop, by Count(), and by the
				// three mating, calving and treatment queries.
				var animals = _mindaLookupAPIService.GetAnimals(animalGroupBPNumber);

				LogHelper.Info(_classname, "Processing downloaded animals");
				var animalEntities = new List<Animal>();

				using (new LoggingStopwatch(TAG + " " + "Processed Animal DTOs"))
				{
					foreach (var animal in animals)
					{
						// An explicit enum cast keeps any numeric value, including one that Sex
						// does not define.
						var animalEntity = new Animal
						{
							AnimalGroupBPNumber = animalGroupBPNumber,
							AnimalKey = animal.AnimalKey,
							Name = animal.Name,
							ManagementNumber = animal.ManagementNumber,
							DateOfBirth = animal.BirthDate,
							Sex = (Sex)animal.Sex
						};

						// A non-empty Breed list is joined with single spaces; entries whose
						// ToString gives "A" and "B" produce "A B". The Any check matters because
						// Aggregate without a seed throws on an empty sequence, so null and empty
						// both give string.Empty.
						animalEntity.Characteristics = new AnimalCharacteristics()
						{
							AnimalKey = animalEntity.AnimalKey,
							BreedMakeUp = animal.Breed != null && animal.Breed.Any() ? animal.Breed.Select(b => b.ToString()).Aggregate((a, b) => { return string.Format("{0} {1}", a, b); }) : string.Empty,
							IsDNAProfiled = animal.IsDnaProfiled,
						};


						// A blank or whitespace prefix becomes null; otherwise it is trimmed, so "
						// AB " becomes "AB". The same prefix rule is applied to the dam and sire
						// birth IDs below.
						if (animal.BirthId != null)
						{
							animalEntity.BirthId = DomainHelper.BirthId(string.IsNullOrWhiteSpace(animal.BirthId.Prefix) ? null : animal.BirthId.Prefix.Trim(), animal.BirthId.TruncatedYear, animal.BirthId.SequenceNumber);
						}

						// Without Ancestry, the dam and sire fields are left as the entity
						// initialised them.
						if (animal.Ancestry != null)
						{
							animalEntity.Characteristics.DamManagementNumber = animal.Ancestry.DamManagementNumber;
							animalEntity.Characteristics.DamName = animal.Ancestry.DamName;
							animalEntity.Characteristics.SireBullCode = animal.Ancestry.SireBullCode;
							animalEntity.Characteristics.SireName = animal.Ancestry.SireName;
							if (animal.Ancestry.DamBirthId != null)
							{
								animalEntity.Characteristics.DamBirthId = DomainHelper.BirthId(string.IsNullOrWhiteSpace(animal.Ancestry.DamBirthId.Prefix) ? null : animal.Ancestry.DamBirthId.Prefix.Trim(), animal.Ancestry.DamBirthId.TruncatedYear, animal.Ancestry.DamBirthId.SequenceNumber);
							}
							if (animal.Ancestry.SireBirthId != null)
							{
								animalEntity.Characteristics.SireBirthId = DomainHelper.BirthId(string.IsNullOrWhiteSpace(animal.Ancestry.SireBirthId.Prefix) ? null : animal.Ancestry.SireBirthId.Prefix.Trim(), animal.Ancestry.SireBirthId.TruncatedYear, animal.Ancestry.SireBirthId.SequenceNumber);
							}
						}

						if (animal.ProductionWorth != null)
						{
							animalEntity.Characteristics.ProductionWorthValue = animal.ProductionWorth.Value;
							animalEntity.Characteristics.ProductionWorthReliability = animal.ProductionWorth.Reliability;
						}

						if (animal.BreedingWorth != null)
						{
							animalEntity.Characteristics.BreedingWorthValue = animal.BreedingWorth.Value;
							animalEntity.Characteristics.BreedingWorthReliability = animal.BreedingWorth.Reliability;
						}

						if (animal.Reproduction != null)
						{
							animalEntity.Characteristics.ExpectedCalvingDate = animal.Reproduction.ExpectedCalvingDate;
							if (animal.Reproduction.PregnancyDiagnosis != null)
							{
								animalEntity.Characteristics.PregnancyDiagnosisDate = animal.Reproduction.PregnancyDiagnosis.Date;
								animalEntity.Characteristics.PregnancyDiagnosisStatus = animal.Reproduction.PregnancyDiagnosis.Status;
							}
						}

						// HerdTestInfo is created for every animal, even one without production
						// data. The Has flags are set to true only when the matching result block
						// is present.
						animalEntity.HerdTestInfo = new HerdTestInfo
						{
							AnimalKey = animalEntity.AnimalKey
						};

						if (animal.Production != null)
						{
							if (animal.Production.LatestTestResults != null)
							{
								animalEntity.HerdTestInfo.HasLatestHerdTest = true;
								animalEntity.HerdTestInfo.LatestHerdTestDate = animal.Production.LatestTestResults.HerdTestDate;
								animalEntity.HerdTestInfo.LatestAMVolume = animal.Production.LatestTestResults.AmVolume;
								animalEntity.HerdTestInfo.LatestAMVolumeIsDerived = animal.Production.LatestTestResults.AmVolumeIsDerived;
								animalEntity.HerdTestInfo.LatestFatIsDerived = animal.Production.LatestTestResults.FatIsDerived;
								animalEntity.HerdTestInfo.LatestFatKg = animal.Production.LatestTestResults.FatKg;
								animalEntity.HerdTestInfo.LatestFatPercentage = animal.Production.LatestTestResults.FatPercentage;
								animalEntity.HerdTestInfo.LatestPMVolume = animal.Production.LatestTestResults.PmVolume;
								animalEntity.HerdTestInfo.LatestPMVolumeIsDerived = animal.Production.LatestTestResults.PmVolumeIsDerived;
								animalEntity.HerdTestInfo.LatestProteinIsDerived = animal.Production.LatestTestResults.ProteinIsDerived;
								animalEntity.HerdTestInfo.LatestProteinKg = animal.Production.LatestTestResults.ProteinKg;
								animalEntity.HerdTestInfo.LatestProteinPercentage = animal.Production.LatestTestResults.ProteinPercentage;
								animalEntity.HerdTestInfo.LatestSolidsIsDerived = animal.Production.LatestTestResults.SolidsKgIsDerived;
								animalEntity.HerdTestInfo.LatestSolidsKg = animal.Production.LatestTestResults.SolidsKg;
								animalEntity.HerdTestInfo.LatestSomaticCellCount = animal.Production.LatestTestResults.SomaticCellCount;
							}

							if (animal.Production.PreviousTestResults != null)
							{
								animalEntity.HerdTestInfo.HasPreviousHerdTest = true;
								animalEntity.HerdTestInfo.PreviousHerdTestDate = animal.Production.PreviousTestResults.HerdTestDate;
								animalEntity.HerdTestInfo.PreviousAMVolume = animal.Production.PreviousTestResults.AmVolume;
								animalEntity.HerdTestInfo.PreviousAMVolumeIsDerived = animal.Production.PreviousTestResults.AmVolumeIsDerived;
								animalEntity.HerdTestInfo.PreviousFatIsDerived = animal.Production.PreviousTestResults.FatIsDerived;
								animalEntity.HerdTestInfo.PreviousFatKg = animal.Production.PreviousTestResults.FatKg;
								animalEntity.HerdTestInfo.PreviousFatPercentage = animal.Production.PreviousTestResults.FatPercentage;
								animalEntity.HerdTestInfo.PreviousPMVolume = animal.Production.PreviousTestResults.PmVolume;
								animalEntity.HerdTestInfo.PreviousPMVolumeIsDerived = animal.Production.PreviousTestResults.PmVolumeIsDerived;
								animalEntity.HerdTestInfo.PreviousProteinIsDerived = animal.Production.PreviousTestResults.ProteinIsDerived;
								animalEntity.HerdTestInfo.PreviousProteinKg = animal.Production.PreviousTestResults.ProteinKg;
								animalEntity.HerdTestInfo.PreviousProteinPercentage = animal.Production.PreviousTestResults.ProteinPercentage;
								animalEntity.HerdTestInfo.PreviousSolidsIsDerived = animal.Production.PreviousTestResults.SolidsKgIsDerived;
								animalEntity.HerdTestInfo.PreviousSolidsKg = animal.Production.PreviousTestResults.SolidsKg;
								animalEntity.HerdTestInfo.PreviousSomaticCellCount = animal.Production.PreviousTestResults.SomaticCellCount;
							}

							if (animal.Production.SeasonToDateResults != null)
							{
								animalEntity.HerdTestInfo.HasSeasonToDate = true;
								animalEntity.HerdTestInfo.SeasonToDateDaysInMilk = animal.Production.SeasonToDateResults.DaysInMilk;
								animalEntity.HerdTestInfo.SeasonToDateFatIsDerived = animal.Production.SeasonToDateResults.FatIsDerived;
								animalEntity.HerdTestInfo.SeasonToDateFatKg = animal.Production.SeasonToDateResults.FatKg;
								animalEntity.HerdTestInfo.SeasonToDateFatPercentage = animal.Production.SeasonToDateResults.FatPercentage;
								animalEntity.HerdTestInfo.SeasonToDateProteinIsDerived = animal.Production.SeasonToDateResults.ProteinIsDerived;
								animalEntity.HerdTestInfo.SeasonToDateProteinKg = animal.Production.SeasonToDateResults.ProteinKg;
								animalEntity.HerdTestInfo.SeasonToDateProteinPercentage = animal.Production.SeasonToDateResults.ProteinPercentage;
								animalEntity.HerdTestInfo.SeasonToDateSolidsKg = animal.Production.SeasonToDateResults.SolidsKg;
								animalEntity.HerdTestInfo.SeasonToDateSolidsKgIsDerived = animal.Production.SeasonToDateResults.SolidsKgIsDerived;
								// Unlike its neighbours, this value is computed by
								// LookupDomainHelper from the whole DTO rather than copied from
								// SeasonToDateResults.
								animalEntity.HerdTestInfo.SeasonToDateSomaticCellCountExceeded = LookupDomainHelper.SCCExceeded(animal);
								animalEntity.HerdTestInfo.SeasonToDateVolume = animal.Production.SeasonToDateResults.Volume;
								animalEntity.HerdTestInfo.SeasonToDateVolumeIsDerived = animal.Production.SeasonToDateResults.VolumeIsDerived;
								animalEntity.HerdTestInfo.DryOffDate = animal.Production.SeasonToDateResults.DryOffDate;
							}
						}

						animalEntities.Add(animalEntity);
					}
				}

				// Both counts always match, since every DTO in the loop adds one entity.
				LogHelper.Verbose(TAG, "There are {0} [{1}] animals for {2}", animalEntities.Count, animals.Count(), animalGroupBPNumber);
				using (new LoggingStopwatch(TAG + " " + "Database Processing"))
				{
					using (new LoggingStopwatch(TAG + " " + "Update Animals"))
					{
						// Animals are written before their matings, calvings and treatments.
						_queryService.UpdateAllAnimals(animalEntities, animalGroupBPNumber);
					}

					//update matings
					var matingEntities = animals.Where(animal => animal.Reproduction != null).SelectMany(animal => animal.Reproduction.Matings.Select(mating => new Mating
															{
																AnimalKey = animal.AnimalKey,
																BullAnimalKey = mating.BullAnimalKey,
																BullName = mating.BullName,
																MatingDate = mating.MatingDate,
																PreMatingHeatDate = mating.PreMatingHeatDate
															})).ToList();
					// The mating list is built by ToList before this timer starts, so the mapping
					// time is not counted here. Only animals with Reproduction contribute; a null
					// Matings collection under a non-null Reproduction would throw while building
					// the list, after UpdateAllAnimals has run.
					using (new LoggingStopwatch(TAG + " " + "Update Matings"))
					{
							_queryService.UpdateMatings(matingEntities, animalGroupBPNumber);
					}

					//update calvings
					var calvingEntities = animals.Where(animal => animal.Reproduction != null).SelectMany(animal => animal.Reproduction.Calvings.Select(calving => new Calving
															{
																AnimalKey = animal.AnimalKey,
																BirthIdParticipantCode = calving.BirthId == null ? null : calving.BirthId.Prefix,
																BirthIdYear = calving.BirthId == null ? null : calving.BirthId.TruncatedYear,
																BirthIdSequenceNumber = calving.BirthId == null ? null : calving.BirthId.SequenceNumber,
																CalfAnimalKey = calving.CalfAnimalKey,
																CalfFate = (CalfFate)calving.CalfFate,
																CalfSex = (CalfSex)calving.CalfSex,
																AssistanceLevel = (AssistanceLevel)calving.AssistanceLevel,
																CalvingDate = calving.CalvingDate,
																Notes = calving.Notes,
																BirthingCodes = calving.Comments.Cast<BirthingCode>()
															})).ToList();
					// A calving without BirthId gets null participant code, year and sequence. The
					// prefix is copied untrimmed, unlike the animal birth IDs. Cast on Comments is
					// deferred, so BirthingCodes holds an unevaluated sequence over the DTO's
					// Comments.
					using (new LoggingStopwatch(TAG + " " + "Update Calvings"))
					{
						_queryService.UpdateCalvings(calvingEntities, animalGroupBPNumber);
					}

					//update treatments
					var treatmentEntities = animals.SelectMany(animal => animal.Treatments.Select(treatment => new Treatment
																{
																	AnimalKey = animal.AnimalKey,
																	Condition = treatment.Condition,
																	Product = treatment.Product,
																	GivenDoses = treatment.GivenDoses,
																	DoseAmount = treatment.DoseAmount,
																	DoseUnitOfMeasure = treatment.DoseUnitOfMeasure,
																	CreatedDate = treatment.CreatedDate,
																	ReturnToVatDate = treatment.ReturnToVatDate,
																	MilkWithholding = treatment.MilkWithholding,
																	MeatWithholding = treatment.MeatWithholding,
																	IsCompleted = treatment.IsCompleted,
																	CompletedDate = treatment.CompletedDate,
																	LastTreatmentDate = treatment.LastTreatmentDate,
																	HealthPlanDosesAdministered = treatment.HealthPlanDosesAdministered,
																	HealthPlanDosesPlanned = treatment.HealthPlanDosesPlanned,
																	IsHealthPlan = treatment.IsHealthPlan,
																	IsLFAffected = treatment.IsLFAffected,
																	IsRFAffected = treatment.IsRFAffected,
																	IsLRAffected = treatment.IsLRAffected,
																	IsRRAffected = treatment.IsRRAffected
																})).ToList();
					// Treatments are taken from every animal with no null check on Treatments,
					// unlike the Reproduction filter used for matings and calvings. Each field is
					// copied as received.
					using (new LoggingStopwatch(TAG + " " + "Update Treatments"))
					{
						_queryService.UpdateTreatments(treatmentEntities, animalGroupBPNumber);
					}
				}
			}
		}
	}
}
