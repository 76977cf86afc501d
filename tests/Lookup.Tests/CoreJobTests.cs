/*
 * Runs the app's jobs end to end on a CoreHost. Each test puts herds and AnimalDTOs on the host's
 * FakeApi, downloads them into the SQLite store through RefreshHerdsAndAnimalsService, and reads
 * them back through IQueryService or view models resolved from the container. Daisy is the one
 * fully filled animal, and its values are chosen so the text the tabs show can be predicted
 * exactly. xUnit builds a new class instance for each test, so each test gets its own host,
 * database folder and registrations, and Dispose removes them afterwards. The last test drives
 * BackgroundWorker directly through a counting subclass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDALookup.Core.Services;
using DORVIREN.MINDALookup.Core.ViewModels;
using DORVIREN.MINDALookup.Core.WebService.DTO;
using DORVIREN.MINDASuite.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Services;
using Xunit;
using UserHerd = DORVIREN.MINDASuite.Core.WebService.DTO.HerdDTO;

namespace Lookup.Tests
{
	/// <summary>
	/// The app's jobs, through the classes the bootstrapper registers, on a real SQLite file.
	/// </summary>
	public class CoreJobTests : IDisposable
	{
		/// <summary>
		/// Herd BP number used for the herd, for the selected-herd setting and for every animal
		/// download in these tests.
		/// </summary>
		const string BP = "11111111";
		readonly CoreHost host = new CoreHost ();

		public void Dispose ()
		{
			host.Dispose ();
		}

		/// <summary>
		/// Minimal animal. The padded prefix and the year 2008 must come back as
		/// JWPY-08-&lt;key&gt;, so the store trims the prefix and keeps only two year digits.
		/// </summary>
		static AnimalDTO Animal (int key, int? tag)
		{
			return new AnimalDTO {
				AnimalKey = key, ManagementNumber = tag, BirthDate = DateTime.Today.AddYears (-6),
				BirthId = new BirthIdDTO { Prefix = " JWPY ", Year = 2008, SequenceNumber = key },
				Treatments = new List<TreatmentDTO> ()
			};
		}

		/// <summary>
		/// Fully filled animal with key 101 and tag 145. It has two SCC results after its calving
		/// (160 and 89), two matings 21 days apart, and three treatments.
		/// </summary>
		static AnimalDTO Daisy ()
		{
			var cow = Animal (101, 145);
			// Eight sixteenths each of F and J, which the store reports as F8 J8.
			cow.Breed = new List<BreedPortionDTO> { new BreedPortionDTO { BreedCode = "F", Sixteenths = 8 }, new BreedPortionDTO { BreedCode = "J", Sixteenths = 8 } };
			cow.Ancestry = new AncestryDTO { DamName = "Mum", DamBirthId = new BirthIdDTO { Prefix = "JWPY", Year = 2004, SequenceNumber = 77 }, SireBullCode = 54321, SireName = "Duncan" };
			cow.Production = new ProductionDTO {
				LatestTestResults = new HerdTestResultDTO { HerdTestDate = new DateTime (2014, 10, 1), SomaticCellCount = 89, AmVolume = 10.2, PmVolume = 8.1 },
				SeasonToDateResults = new LactationDTO { DaysInMilk = 61, ParturitionDate = new DateTime (2014, 8, 1), Volume = 1500 },
				SccResults = new List<SccResultDTO> { new SccResultDTO { TestDate = new DateTime (2014, 9, 1), SomaticCellCount = 160 }, new SccResultDTO { TestDate = new DateTime (2014, 10, 1), SomaticCellCount = 89 } }
			};
			// The two matings are 21 days apart, which the reproduction tab reports as the return
			// interval.
			cow.Reproduction = new ReproductionDTO {
				ExpectedCalvingDate = new DateTime (2015, 7, 20),
				PregnancyDiagnosis = new PregnancyDiagnosisDTO { Date = new DateTime (2014, 12, 1), Status = "Pregnant" },
				Matings = new List<MatingDTO> { new MatingDTO { MatingDate = new DateTime (2014, 9, 29), BullName = "Early" }, new MatingDTO { MatingDate = new DateTime (2014, 10, 20), BullName = "Duncan" } },
				Calvings = new List<CalvingDTO> { new CalvingDTO { BirthId = new BirthIdDTO { Prefix = "JWPY", Year = 2014, SequenceNumber = 5564 }, CalvingDate = new DateTime (2014, 8, 1), CalfSex = 1, CalfFate = 3, Comments = new List<int> { 9 } } }
			};
			// Mastitis is completed two days after it was created, Lame has no product, and
			// Vaccine is a health plan at dose one of two. Mastitis's completion falls on Lame's
			// creation day, so the health tab shows two date headers.
			cow.Treatments = new List<TreatmentDTO> {
				new TreatmentDTO { Condition = "Mastitis", Product = "Pills", GivenDoses = 3, DoseAmount = 5, DoseUnitOfMeasure = "ML", CreatedDate = new DateTime (2014, 10, 5), CompletedDate = new DateTime (2014, 10, 7), IsCompleted = true, IsLFAffected = true },
				new TreatmentDTO { Condition = "Lame", CreatedDate = new DateTime (2014, 10, 7) },
				new TreatmentDTO { Condition = "Vaccine", Product = "Jab", CreatedDate = new DateTime (2014, 9, 1), IsHealthPlan = true, HealthPlanDosesAdministered = 1, HealthPlanDosesPlanned = 2 }
			};
			return cow;
		}

		/// <summary>
		/// Serves one herd and the given animals through the FakeApi, then runs both downloads
		/// synchronously: herds first, then the animals of BP. The store therefore holds them
		/// before the test reads anything.
		/// </summary>
		void StoreHerd (params AnimalDTO[] animals)
		{
			host.Api.Herds.Add (new UserHerd { Name = "JWPY", AnimalGroupBPNumber = BP, CustomerName = "Smith Farms" });
			host.Api.Animals.AddRange (animals);
			var refresh = host.Get<RefreshHerdsAndAnimalsService> ();
			refresh.DownloadHerdsSync ();
			refresh.DownloadAnimalsSync (BP);
		}

		static string[] Headers (IAnimalTabViewModel tab)
		{
			return tab.Data.Select (s => s.Header).ToArray ();
		}

		/// <summary>
		/// Row values of one section of a tab, in display order; the tests call LoadData on each
		/// tab before reading it.
		/// </summary>
		static string[] Values (IAnimalTabViewModel tab, int section)
		{
			return tab.Data [section].Rows.Select (r => r.Value).ToArray ();
		}

		[Fact]
		public void DownloadedAnimalsAreStoredAndReadBackWithTheirHistory ()
		{
			// Daisy gets a second, older calving with no birth ID and no comment codes. The cast
			// works because Daisy builds Calvings as a List.
			var cow = Daisy ();
			((List<CalvingDTO>)cow.Reproduction.Calvings).Add (new CalvingDTO { CalvingDate = new DateTime (2013, 8, 1), Comments = new List<int> () });
			StoreHerd (cow);

			var animal = host.Get<IQueryService> ().GetAnimal (101);
			// Prefix JWPY, year 2008 and sequence 101 come back as JWPY-08-101, joined with BP and
			// tag 145.
			Assert.Equal (BP + " JWPY-08-101 145", animal.AnimalGroupBPNumber + " " + animal.BirthId + " " + animal.ManagementNumber);
			Assert.Equal ("F8 J8 JWPY-04-77 54321", animal.Characteristics.BreedMakeUp + " " + animal.Characteristics.DamBirthId + " " + animal.Characteristics.SireBullCode);
			// The latest SCC is 89, and one of the two results since calving is over the
			// threshold, giving 1 of 2.
			Assert.Equal ("89 1 of 2", animal.HerdTestInfo.LatestSomaticCellCount + " " + animal.HerdTestInfo.SeasonToDateSomaticCellCountExceeded);
			// A calving stored without a birth ID reads back with a null one.
			Assert.Equal (new[] { "JWPY-14-5564", null }, animal.Calvings.Select (c => c.BirthId));
			// The calving's comment codes come back as BirthingCodes; a Calving built with none
			// has an empty list, not null.
			Assert.Equal (new[] { BirthingCode.BornDeadDueToCalvingDifficulty }, animal.Calvings.First ().BirthingCodes);
			Assert.Empty (new Calving ().BirthingCodes);
			// Matings come back newest first, the reverse of the order they were downloaded in.
			Assert.Equal (new[] { "Duncan", "Early" }, animal.Matings.Select (m => m.BullName));
			// Treatments keep the download order rather than being sorted by date.
			Assert.Equal (new[] { "Mastitis", "Lame", "Vaccine" }, animal.Treatments.Select (t => t.Condition));
		}

		[Fact]
		public void FindsAnimalsByTagAndBirthIdAndKeepsTheTenLatestNewestFirst ()
		{
			// Twelve animals, with keys 1 to 12 and tags 101 to 112. The selected herd is set so
			// the lookups have a herd to search.
			StoreHerd (Enumerable.Range (1, 12).Select (key => Animal (key, 100 + key)).ToArray ());
			host.Get<MindaApplicationSettings> ().SelectedHerdBPNumber = BP;
			var find = host.Get<FindAnimalViewModel> ();

			find.CowNumber = "999";
			Assert.Null (find.FindAnimalKey ());
			// A tag too long for an int also gives null instead of throwing.
			find.CowNumber = "99999999999";
			Assert.Null (find.FindAnimalKey ());
			find.FindByBirthId = true;
			// Birth ID parts may be typed loosely: a lower-case prefix and the one-digit year 8
			// still find JWPY-08-3, which is key 3.
			find.BirthIDParticipantCode = "jwpy";
			find.BirthIDYear = "8";
			find.BirthIDSequenceNumber = "3";
			Assert.Equal (3, find.FindAnimalKey ());
			find.BirthIDSequenceNumber = "30";
			Assert.Null (find.FindAnimalKey ());

			find.FindByBirthId = false;
			// Looks up tags 112 down to 101, so keys 1 to 10 are the ten most recent, with key 1
			// last. The short sleep keeps successive lookups apart in time.
			for (int tag = 112; tag >= 101; tag--) {
				Thread.Sleep (5);
				find.CowNumber = tag.ToString ();
				Assert.Equal (tag - 100, find.FindAnimalKey ());
			}
			var recent = host.Get<IQueryService> ().GetRecentAnimals ().Select (r => r.AnimalKey);
			// Only ten are kept, newest first, so keys 11 and 12 have dropped out.
			Assert.Equal (Enumerable.Range (1, 10), recent);
		}

		[Fact]
		public void SelectingAHerdLoadsItsAnimalsAndSavesTheChoice ()
		{
			// Only herds are downloaded here; SelectHerd loads the animals.
			host.Api.Herds.Add (new UserHerd { Name = "JWPY", AnimalGroupBPNumber = BP, CustomerName = "Smith Farms" });
			host.Api.Animals.Add (Animal (1, 101));
			host.Get<RefreshHerdsAndAnimalsService> ().DownloadHerdsSync ();
			var home = host.Get<HomeViewModel> ();
			Assert.Equal ("No Herd Selected", home.NavigationTitle);

			// SelectHerd reports the animal load through AnimalsLoadComplete, and the test waits
			// up to ten seconds for it.
			var loaded = new ManualResetEventSlim ();
			bool animalsLoaded = false;
			home.AnimalsLoadComplete += (sender, e) => {
				animalsLoaded = e.AnimalsLoaded;
				loaded.Set ();
			};
			home.SelectHerd (BP);

			Assert.True (loaded.Wait (10000));
			Assert.True (animalsLoaded);
			Assert.Equal (BP, home.CurrentHerd.AnimalGroupBPNumber);
			// The title becomes the herd name followed by the customer name.
			Assert.Equal ("JWPY Smith Farms", home.NavigationTitle);
			// A new settings object over the same device reads the saved BP, so the choice was
			// written through ISettingsService.
			Assert.Equal (BP, new MindaApplicationSettings (host.Device).SelectedHerdBPNumber);
		}

		[Fact]
		public void TheFourTabsShowTheAnimalsSections ()
		{
			StoreHerd (Daisy ());
			var view = host.Get<ViewAnimalViewModel> ();
			view.GetAnimal (101);
			IAnimalTabViewModel[] tabs = { view.EssentialsViewModel, view.ProductionViewModel, view.ReproductionViewModel, view.HealthViewModel };
			foreach (var tab in tabs)
				tab.LoadData ();

			Assert.Equal ("Cow 145", view.Title);
			// Viewing an animal records an analytics event on the FakeDevice.
			Assert.Contains ("lookup_animal view", host.Device.Events);
			Assert.Equal (new[] { "Dam Summary", "Sire Summary", "Milk Production Summary", "Reproduction Summary", "Health & Treatment Summary" }, Headers (tabs [0]));
			Assert.Equal (new[] { "Mum", "JWPY-04-77" }, Values (tabs [0], 0));
			Assert.Equal (new[] { "Latest Herd Test", "Previous Herd Test" }, Headers (tabs [1]));
			Assert.Equal (new[] { "89", "1 of 2" }, Values (tabs [1], 0).Take (2));
			Assert.Equal (new[] { "Current", "Previous Calving" }, Headers (tabs [2]));
			Assert.Equal (new[] { "Pregnant", "20/07/2015" }, Values (tabs [2], 0).Take (2));
			// The two matings, 21 days apart, give the return interval.
			Assert.Contains ("21 days return interval", Values (tabs [2], 0));
			// The previous calving shows its date as day/month/year, followed by calf, birth ID,
			// birthing code and assistance lines.
			Assert.Equal (new[] { "01/08/2014", "Heifer, Reared", "JWPY-14-5564", "BornDeadDueToCalvingDifficulty", "No assistance" }, Values (tabs [2], 1));
			// Health sections are headed by date with an ordinal suffix, newest first.
			Assert.Equal (new[] { "7th October 2014", "1st September 2014" }, Headers (tabs [3]));
			// A treatment with no product reads as a diagnosis only, and the health-plan vaccine
			// shows its dose progress.
			Assert.Contains ("Diagnosis only", Values (tabs [3], 0));
			Assert.Contains ("Dose 1 of 2 In progress", Values (tabs [3], 1));

			// Key 0 matches no stored animal, so the essentials show a dash for each field.
			view.GetAnimal (0);
			Assert.Equal ("- -", view.EssentialsViewModel.ExpectedCalvingDate + " " + view.EssentialsViewModel.LastTreatmentLineOne);
		}

		[Fact]
		public void LoadingHerdsReplacesTheStoredOnes ()
		{
			// Two herds are stored directly, not downloaded, so the test can see what a load
			// replaces.
			var query = host.Get<IQueryService> ();
			query.InsertAllHerds (new[] {
				new Herd { AnimalGroupBPNumber = "1", Name = "GONE", CustomerName = "Old" },
				new Herd { AnimalGroupBPNumber = "2", Name = "KEEP", CustomerName = "Old name" }
			});
			var selection = host.Get<HerdSelectionViewModel> ();
			// A herd with no CustomerName makes LoadHerds throw, and the store still holds both
			// earlier herds, so the failed load changed nothing.
			host.Api.Herds.Add (new UserHerd { Name = "NULL", AnimalGroupBPNumber = "4" });
			Assert.Throws<NullReferenceException> (() => selection.LoadHerds ());
			Assert.Equal (2, query.GetAllHerds ().Count ());

			host.Api.Herds.Clear ();
			// The padded name and BP number come back trimmed, and herd 2 takes the new customer
			// name.
			host.Api.Herds.Add (new UserHerd { Name = " KEEP ", AnimalGroupBPNumber = "2 ", CustomerName = "New name" });
			host.Api.Herds.Add (new UserHerd { Name = "NEWW", AnimalGroupBPNumber = "3", CustomerName = "New" });
			selection.LoadHerds ();

			// Herd 1 is gone because the API no longer lists it. Sorting makes the check
			// independent of store order.
			Assert.Equal (new[] { "2 KEEP New name", "3 NEWW New" }, selection.Herds.Select (h => h.AnimalGroupBPNumber + " " + h.Name + " " + h.CustomerName).OrderBy (s => s));
			Assert.Equal ("NEWW", query.GetHerd ("3").Name);
		}

		/// <summary>
		/// Fails its first run and counts every run. Interlocked is used because the test polls
		/// Runs while the worker increments it.
		/// </summary>
		class CountingWorker : BackgroundWorker
		{
			public int Runs;

			/// <summary>
			/// With an hour-long interval, the runs within a test come from Start, ForceNext and
			/// Resume.
			/// </summary>
			public CountingWorker () : base ("test", TimeSpan.FromHours (1), 10)
			{
			}

			public override void JustDoIt ()
			{
				// Only the first run throws, showing that a failed run does not stop later ones.
				if (Interlocked.Increment (ref Runs) == 1)
					throw new InvalidOperationException ("a failed run");
			}
		}

		[Fact]
		public void TheBackgroundWorkerRunsAfterStartAndForceNextButNotWhileSuspended ()
		{
			var worker = new CountingWorker ();
			bool suspended = false;
			worker.Suspended += () => suspended = true;
			// Calling Start twice is accepted, and the first run comes soon after start rather
			// than after the interval.
			worker.Start ();
			worker.Start ();
			Assert.True (SpinWait.SpinUntil (() => worker.Runs == 1, 5000));
			worker.ForceNext ();
			Assert.True (SpinWait.SpinUntil (() => worker.Runs == 2, 5000));

			// While suspended, ForceNext does not run the job. The Suspended event fires and the
			// count stays at 2 until Resume brings a third run.
			worker.Suspend ();
			worker.ForceNext ();
			Thread.Sleep (200);
			Assert.True (suspended);
			Assert.Equal (2, worker.Runs);
			worker.Resume ();
			Assert.True (SpinWait.SpinUntil (() => worker.Runs == 3, 5000));
		}
	}
}
