/*
 * Turns one Animal record into display strings, flags and a list of titled sections for an animal
 * summary tab. Setting Animal caches its first mating, calving and treatment. Most text properties
 * read the animal or those cached records and fall back to EMPTY_VALUE when data is missing.
 * LoadData rebuilds Data from those same properties, so the sections it builds match the
 * standalone strings. Animal must be set before calling LoadData or reading the dam, sire and
 * female-only values, because those read it directly.
 */
using System;
using System.Collections.Generic;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain.Model;
using System.Linq;
using DORVIREN.MINDALookup.Shared;
namespace DORVIREN.MINDALookup.Core.ViewModels
{

	public class EssentialsViewModel : IAnimalTabViewModel
	{
		/// <summary>
		/// Placeholder for any value that is missing, null or not applicable; the properties,
		/// LoadData and GetDisplayString all use it.
		/// </summary>
		public const string EMPTY_VALUE = "-";
		
		/// <summary>
		/// Backing field for Animal; writes go through the setter so the cached mating, calving and
		/// treatment stay in step with it.
		/// </summary>
		private Animal _animal;
		
		/// <summary>
		/// Data starts as an empty list rather than null, so it can be read before LoadData runs.
		/// </summary>
		public EssentialsViewModel ()
		{
			Data = new List<DataSectionModel>();
			
		}
		
		/// <summary>
		/// Holds the first entry of Animal.Matings, so the order of that list decides which mating
		/// counts as latest; it drives LastMating and ShowExpectedCalving.
		/// </summary>
		public Mating LatestMating{ get; set; }
		
		/// <summary>
		/// Holds the first entry of Animal.Calvings; ShowExpectedCalving hides the expected date
		/// once this calving falls on or after the latest mating.
		/// </summary>
		public Calving LatestCalving{ get; set; }

		/// <summary>
		/// Holds the first entry of Animal.Treatments; it feeds every LastTreatment line, the milk
		/// withholding highlight and ShowHealth.
		/// </summary>
		public Treatment LastTreatment{ get; set; }
		
		public Animal Animal {
			get {
				return _animal;
			}
			set {
				// Setting Animal also caches the first mating, calving and treatment. Those lists
				// must not be null. Setting null clears the cached values.
				_animal = value;
				if (Animal != null)
				{
					LatestMating = _animal.Matings.FirstOrDefault();
					LatestCalving = _animal.Calvings.FirstOrDefault();
					LastTreatment = _animal.Treatments.FirstOrDefault();
				}
				else
				{
					LatestMating = null;
					LatestCalving = null;
					LastTreatment = null;
				}
			}
		}
		
		/// <summary>
		/// False with no animal; any sex other than Male also reads as false.
		/// </summary>
		public bool AnimalIsMale
		{
			get
			{
				if (Animal == null) return false;
				return Animal.Sex == Sex.Male;
			}
		}
		
		public string AnimalID
		{
			get
			{
				// A male with management number 123 gives "Bull 123" and a female gives "Cow 123";
				// no animal or no number gives EMPTY_VALUE.
				if (Animal == null || ! Animal.ManagementNumber.HasValue) return EMPTY_VALUE; 
				return string.Format("{0} {1}", AnimalIsMale?"Bull":"Cow", Animal.ManagementNumber.ToString());
			}
		}
		
		public string BirthID
		{	
			get
			{
				if (Animal == null || string.IsNullOrEmpty(Animal.BirthId)) return EMPTY_VALUE;
				return Animal.BirthId;
			}
		}
		
		public string Name
		{
			get
			{
				if (Animal == null || string.IsNullOrEmpty(Animal.Name)) return EMPTY_VALUE;
				return Animal.Name;
			}
		}
	
		public string BreedingWorth
		{
			get
			{
				if (Animal == null) return EMPTY_VALUE;
				// Value and reliability are formatted with no decimal places and joined by a
				// slash, so 123.6 and 45.2 show as 124/45.
				return string.Format("{0:f0}/{1:f0}", Animal.Characteristics.BreedingWorthValue, Animal.Characteristics.BreedingWorthReliability);
			}
		}
		
		public string ProductionWorth
		{	
			get
			{
				if (Animal == null) return EMPTY_VALUE;
				return string.Format("{0:f0}/{1:f0}", Animal.Characteristics.ProductionWorthValue, Animal.Characteristics.ProductionWorthReliability);
			}
		}
		
		public string BreedMakeUp
		{
			get
			{
				if (Animal == null) return EMPTY_VALUE;
				// Returned as stored: unlike the neighbouring properties, a null or empty make-up
				// is not replaced by EMPTY_VALUE.
				return Animal.Characteristics.BreedMakeUp;
			}
		}
		
		public string Age
		{
			get
			{
				if (Animal == null) return EMPTY_VALUE;
				// A year is taken as exactly 365 days. Under a year the age is shown in days, so
				// 40 days gives "40 days old". From 365 days on it is shown in whole years: 730
				// days gives "2 years old", and 400 days gives Math.Floor(400/365) = 1 and the
				// singular "1 year old".
				var totalDays = (DateTime.Today - Animal.DateOfBirth).TotalDays;
			    var dayOrYear = totalDays < 365? "day":"year";
				var age = totalDays < 365? totalDays : Math.Floor (totalDays/365);
				return string.Format("{0:f0} {1}{2} old", age, dayOrYear, age == 1?string.Empty:"s");	
			}
		}
		
		public string DamName
		{
			// From here on, the dam and sire properties read Animal.Characteristics directly.
			// Whitespace-only names count as missing here, whereas LoadData only skips null or
			// empty ones.
			get { return string.IsNullOrWhiteSpace(Animal.Characteristics.DamName) ? EMPTY_VALUE : Animal.Characteristics.DamName; }
		}
		
		public string DamManagementNumber
		{
			// A dam management number of 57 shows as "Cow 57".
			get { return Animal.Characteristics.DamManagementNumber.HasValue ? string.Format ("Cow {0}", Animal.Characteristics.DamManagementNumber) : EMPTY_VALUE; }
		}
		
		public string DamBirthId
		{
			get { return string.IsNullOrWhiteSpace(Animal.Characteristics.DamBirthId) ? EMPTY_VALUE : Animal.Characteristics.DamBirthId; }
		}
		
		public string Sire
		{
			// Prefers the sire's name, falls back to the sire's birth ID, and shows EMPTY_VALUE
			// only when both are blank.
			get { return string.IsNullOrWhiteSpace(Animal.Characteristics.SireName)? 
					(string.IsNullOrWhiteSpace(Animal.Characteristics.SireBirthId) ? EMPTY_VALUE : Animal.Characteristics.SireBirthId) : Animal.Characteristics.SireName; }
		}
		
		public string SireCode
		{
			get { return Animal.Characteristics.SireBullCode.HasValue ? Animal.Characteristics.SireBullCode.ToString() : EMPTY_VALUE; }
		}
		
		public string SireName
		{
			get { return string.IsNullOrWhiteSpace(Animal.Characteristics.SireName) ? EMPTY_VALUE : Animal.Characteristics.SireName; }
		}
		
		/// <summary>
		/// Both flags are constant true, so the dam and sire blocks always show; LoadData writes a
		/// "No information available" row when there is no data.
		/// </summary>
		public bool ShowDam { get { return true; } }
		
		public bool ShowSire { get { return true; } }
		
		public bool ShowGeneMarker
		{ 
			get
			{
				if (Animal == null) return false;
				// Gene marker display follows the DNA profiled flag; with no animal it is hidden.
				return Animal.Characteristics.IsDNAProfiled;
			}
		}
		
		public bool IsFemale
		{
			// Reads Animal directly; ShowHerdTest, ShowReproduction and the female-only sections
			// in LoadData all follow this flag.
			get { return Animal.Sex == Sex.Female; }
		}
		
		/// <summary>
		/// LoadData replaces this with a new list on each call rather than clearing it, so a
		/// reference taken earlier keeps the old sections.
		/// </summary>
		public List<DataSectionModel> Data{ get; set; }
		
		/// <summary>
		/// Builds sections in a fixed order: Dam, Sire, then Milk Production and Reproduction for
		/// females, then Health &amp; Treatment. With no animal, Data is left empty. Each call
		/// starts from a new list, so repeated calls do not duplicate sections.
		/// </summary>
		public void LoadData ()
		{
			Data = new List<DataSectionModel>();
			if (Animal == null) return;
			
			// Dam
			var damSection = new DataSectionModel{ Header = "Dam Summary" };
			
			// HasDam chooses between detail rows and a single unlabelled placeholder row. When
			// HasDam is true but there is no name, number or birth ID, the section has no rows.
			if (Animal.Characteristics.HasDam) {
				if (!string.IsNullOrEmpty (Animal.Characteristics.DamName)) {
					damSection.Rows.Add (new LabelledDataRowModel {
						Label = "Name",
						Value = Animal.Characteristics.DamName
					});
				}
		
				// The management number takes precedence, and birth ID is used only when there is
				// no number, so at most one ID row is added.
				if (Animal.Characteristics.DamManagementNumber != null) {
					damSection.Rows.Add (new LabelledDataRowModel {
						Label = "Animal ID",
						Value = Animal.Characteristics.DamManagementNumber.ToString ()
					});
				} else if (!string.IsNullOrEmpty (Animal.Characteristics.DamBirthId)) {
					damSection.Rows.Add (new LabelledDataRowModel {
						Label = "Birth ID",
						Value = Animal.Characteristics.DamBirthId
					});
				}
			} else {
				damSection.Rows.Add (new DataRowModel {Value = "No information available"});
			}
			
			Data.Add (damSection);
		
			// Sire
			var sireSection = new DataSectionModel{ Header = "Sire Summary" };
			
			// Same layout as the dam section, with the sire bull code taking precedence over the
			// sire birth ID.
			if (Animal.Characteristics.HasSire) {
				if (!string.IsNullOrEmpty (Animal.Characteristics.SireName)) {
					sireSection.Rows.Add (new LabelledDataRowModel {
						Label = "Name",
						Value = Animal.Characteristics.SireName
					});
				}
		
				if (Animal.Characteristics.SireBullCode != null) {
					sireSection.Rows.Add (new LabelledDataRowModel {
						Label = "Bull Code",
						Value = Animal.Characteristics.SireBullCode.ToString()
					});
				} else if (!string.IsNullOrEmpty (Animal.Characteristics.SireBirthId)) {
					sireSection.Rows.Add (new LabelledDataRowModel {
						Label = "Birth ID",
						Value = Animal.Characteristics.SireBirthId
					});
				}
			} else {
				sireSection.Rows.Add (new DataRowModel {Value = "No information available"});
			}
			Data.Add (sireSection);
			
			// Milk and reproduction sections are built only for females and are added to Data
			// after both are filled, keeping Milk Production before Reproduction.
			if (IsFemale) {
				// Milk Production
				var milkProductionSection = new DataSectionModel{ Header = "Milk Production Summary" };
							
				// Row values come from the herd-test properties below, which fall back to
				// EMPTY_VALUE when there is no latest test or no season-to-date data.
				milkProductionSection.Rows.Add (new LabelledDataRowModel {
				                                     	Label = SomaticCellCountLeftTitle,
				                                     	Value = SomaticCellCount
				                                     });
				milkProductionSection.Rows.Add (new LabelledDataRowModel {
				                                     	Label = SomaticCellCountRightTitle,
				                                     	Value = SomaticCellCountExceeded
				                                     });
				// Title-only row that heads the right-hand column of the two-column rows that
				// follow it.
				milkProductionSection.Rows.Add (new RightColumnTitleDataRowModel {
				                                     	Value =  SeasonToDateTitle
				                                     });
				// The latest daily figure goes on the left and the season-to-date figure on the
				// right, each with its own derived flag.
				milkProductionSection.Rows.Add (new TwoColumnDataRowModel {
				                                     	
				                                     	Label = DailyVolumeLeftTitle,
				                                     	Value = DailyVolume,
				                                     	Label2 = DailyVolumeRightTitle,
				                                     	Value2 = DailyVolumeSeasonToDate,
				                                     	Derived = DailyVolumeIsDerived,
				                                     	Derived2 = DailyVolumeSeasonToDateIsDerrived
				                                     });
				// The right label is empty, so the second column shows only the season-to-date
				// value under the Season TD heading above.
				milkProductionSection.Rows.Add (new TwoColumnDataRowModel {
				                                     	Label = MilkSolidsLeftTitle,
				                                     	Value = MilkSolids,
				                                     	Label2 = MilkSolidsRightTitle,
				                                     	Value2 = MilkSolidsSeasonToDate
				                                     });
				// Reproduction
				var reproductionSection = new DataSectionModel{ Header = "Reproduction Summary" };
				reproductionSection.Rows.Add (new LabelledDataRowModel {
				                                  	Label = PDTitle,
				                                  	Value = string.IsNullOrEmpty(Animal.Characteristics.PregnancyDiagnosisStatus) ? EMPTY_VALUE : Animal.Characteristics.PregnancyDiagnosisStatus
				                                  });
				reproductionSection.Rows.Add (new LabelledDataRowModel {
				                                  	Label = ExpectedCalvingTitle,
				                                  	Value = ExpectedCalvingDate
				                                  });
				// Unlabelled row that places the difference text directly under the expected
				// calving date.
				reproductionSection.Rows.Add (new LabelledDataRowModel {
				                                  	Label = string.Empty,
				                                  	Value = ExpectedCalvingDifferenceString
				                                  });
				reproductionSection.Rows.Add (new LabelledDataRowModel {
				                                  	Label = LastMatingTitle,
				                                  	Value = LastMating
				                                  });
				Data.Add (milkProductionSection);
				Data.Add (reproductionSection);
			}	                                  
			// Treatments
			var treatmentSection = new DataSectionModel{ Header = "Health & Treatment Summary" };
			// Line one is always added and shows the treatment date, or EMPTY_VALUE with no
			// treatment. Later lines are added only when non-empty; with no treatment they are all
			// empty, so the section holds just this row.
			treatmentSection.Rows.Add (new LabelledDataRowModel {
			                                Label = LastTreatmentTitle,
			                                Value = LastTreatmentLineOne
			                                });
			
			if (!string.IsNullOrEmpty(LastTreatmentLineTwo)){
				treatmentSection.Rows.Add (new LabelledDataRowModel {
			                                Label = string.Empty,
			                                Value = LastTreatmentLineTwo
			                                });
			
			}
			
			if (!string.IsNullOrEmpty(LastTreatmentLineThree)){
				treatmentSection.Rows.Add (new LabelledDataRowModel {
			                                Label = string.Empty,
			                                Value = LastTreatmentLineThree
			                                });
			}
			
			// The two line-four rows below are mutually exclusive on HighLightMilkWithHolding. Line
			// four is therefore added at most once, with a highlight only when milk withholding
			// text exists.
			if (!string.IsNullOrEmpty(LastTreatmentLineFour) && ! HighLightMilkWithHolding){
				treatmentSection.Rows.Add (new LabelledDataRowModel {
			                                Label = string.Empty,
			                                Value = LastTreatmentLineFour
			                                });
			}
			
			// LastTreatment is non-null here, because HighLightMilkWithHolding is true only when
			// it is set.
			if (!string.IsNullOrEmpty(LastTreatmentLineFour) && HighLightMilkWithHolding){
				treatmentSection.Rows.Add (new LabelledDataRowModel {
			                                Label = string.Empty,
			                                Value = LastTreatmentLineFour,
			                                HighlightText = string.Format("Milk Withheld {0}", LastTreatment.MilkWithholding)
			                                });
			}
			
			// The meat withholding text is used both as the row value and as its highlighted part.
			if (!string.IsNullOrEmpty(MeatWithholdingLabel)){
				treatmentSection.Rows.Add (new LabelledDataRowModel {
			                                Label = string.Empty,
			                                Value = MeatWithholdingLabel,
			                                HighlightText = MeatWithholdingLabel
			                                });
			}
			
			
			
			Data.Add (treatmentSection);
		}
	    
		/// <summary>
		/// Maps null or empty to EMPTY_VALUE; whitespace-only strings pass through unchanged.
		/// </summary>
		public string GetDisplayString (string rawString)
		{
			if (string.IsNullOrEmpty (rawString)) {
					return EMPTY_VALUE;
			}
		    
			return rawString;
		}
		
		public bool HasLastHerdTest
		{
			// Both herd-test guards need an animal and read its HerdTestInfo. Every herd-test
			// value below checks one of them first and falls back to EMPTY_VALUE or false.
			get { return Animal != null && Animal.HerdTestInfo.HasLatestHerdTest; }
		}
		
		public bool HasSeasonToDate
		{
			get { return Animal != null && Animal.HerdTestInfo.HasSeasonToDate; }
		}
		
		public string SomaticCellCount
		{
			get { return HasLastHerdTest ? Animal.HerdTestInfo.LatestSomaticCellCount.ToString() : EMPTY_VALUE; }
		}
		
		public string SomaticCellCountExceeded
		{
			get { return HasSeasonToDate ? Animal.HerdTestInfo.SeasonToDateSomaticCellCountExceeded : EMPTY_VALUE; }
		}
		
		public string SomaticCellCountLeftTitle
		{
			get { return "SCC"; }
		}
		
		public string SomaticCellCountRightTitle
		{
			get { return "SCC Exceeded"; }
		}
		
		public string DailyVolume
		{
			// The daily volume is the sum of the latest test's AM and PM volumes: 10.2 and 8.3
			// give 18.5 before formatting.
			get { return HasLastHerdTest ? (Animal.HerdTestInfo.LatestAMVolume + Animal.HerdTestInfo.LatestPMVolume).FormatOneDecimalPlace() : EMPTY_VALUE; }
		}
		
		public bool DailyVolumeIsDerived
		{
			get {
				if (!HasLastHerdTest) return false;
				// The daily volume counts as derived if either milking's volume was derived.
				return Animal.HerdTestInfo.LatestAMVolumeIsDerived || Animal.HerdTestInfo.LatestPMVolumeIsDerived;
			}
		}
		
		public string DailyVolumeSeasonToDate
		{
			get { return HasSeasonToDate ? Animal.HerdTestInfo.SeasonToDateVolume.FormatNoDecimalPlaces() : EMPTY_VALUE; }
		}
		
		public bool DailyVolumeSeasonToDateIsDerrived
		{
			get {
				if (!HasSeasonToDate) return false;
				return Animal.HerdTestInfo.SeasonToDateVolumeIsDerived;
			}
		}
		
		public string DailyVolumeLeftTitle
		{
			get { return "Daily Volume (l)"; }
		}
		
		public string SeasonToDateTitle
		{
			get { return "Season TD"; }
		}
		
		public string DailyVolumeRightTitle
		{
			get { return "Season TD";}
		}
		
		public string MilkSolids
		{
			get { return HasLastHerdTest ? Animal.HerdTestInfo.LatestSolidsKg.FormatTwoDecimalPlaces() : EMPTY_VALUE; }
		}
		
		public bool MilkSolidsIsDerived
		{
			get {
				if (!HasLastHerdTest) return false;
				return Animal.HerdTestInfo.LatestSolidsIsDerived;
			}
		}
		
		public string MilkSolidsSeasonToDate
		{
			get { return HasSeasonToDate ? Animal.HerdTestInfo.SeasonToDateSolidsKg.FormatNoDecimalPlaces() : EMPTY_VALUE; }
		}
		
		public bool MilkSolidsSeasonToDateIsDerived
		{
			get {
				if (!HasSeasonToDate) return false;
				return Animal.HerdTestInfo.SeasonToDateSolidsKgIsDerived;
			}
		}

		public string MilkSolidsLeftTitle
		{
			get { return "Milk Solids (kg)"; }
		}
		
		public string MilkSolidsRightTitle
		{
			get { return string.Empty; }
		}
		
		public bool ShowHerdTest
		{
			// Herd test display follows IsFemale, matching the female-only milk section in
			// LoadData.
			get { return IsFemale; }
		}

		public bool ShowExpectedCalving
		{
			get 
			{ 
				// Shown only when there is a latest mating, an expected date that is not
				// DateTime.MinValue, and no calving on or after that mating. A mating on day 10
				// with a calving on day 5 keeps it shown; a calving on day 12 hides it. With a
				// null mating date the lifted comparison is false, so any calving hides it.
				if (LatestMating == null) return false;
				if (Animal.Characteristics.ExpectedCalvingDate == null) return false;
				if (LatestCalving != null && !(LatestCalving.CalvingDate < LatestMating.MatingDate)) return false;

				return Animal.Characteristics.ExpectedCalvingDate.Value != DateTime.MinValue;
			}
		}
		
		public string ExpectedCalvingDate
		{
			get 
			{ 
				if (!ShowExpectedCalving) return EMPTY_VALUE;
				// Formatted with a day, month, year pattern; EMPTY_VALUE whenever
				// ShowExpectedCalving is false.
				return Animal.Characteristics.ExpectedCalvingDate.Value.ToString("dd/MM/yyyy");
			}
		}
		
		public string ExpectedCalvingDifferenceString
		{
			get
			{
				if (!ShowExpectedCalving) return EMPTY_VALUE;
				return DateTimeExtensions.GetDifferenceString (Animal.Characteristics.ExpectedCalvingDate.Value);
			}
		}

		public bool HighLightMilkWithHolding
		{
			get
			{
				// True only for a last treatment with non-empty milk withholding text; LoadData
				// uses it to choose which line-four row to add.
				return LastTreatment != null && ! String.IsNullOrEmpty(LastTreatment.MilkWithholding);
			}
		}

		public string ExpectedCalvingTitle
		{
			get { return "Exp. Calving"; }
		}
		
		public string LastMating
		{
			// EMPTY_VALUE when there is no mating or its date is null.
			get { return LatestMating != null && LatestMating.MatingDate != null ? LatestMating.MatingDate.Value.ToString("dd/MM/yyyy") : EMPTY_VALUE; }
		}
		
		public string LastMatingTitle
		{
			get { return "Last Mating"; }
		}
		
		public string PDTitle
		{
			get { return "PD"; }
		}
		
		public bool ShowReproduction
		{
			get { return IsFemale; }
		}

		public string LastTreatmentLineOne
		{
			// Line one uses the current culture's short date format.
			get { return LastTreatment != null ? LastTreatment.EventDate.ToShortDateString () : EMPTY_VALUE; }
		}
		
		/// <summary>
		/// Lines two to four switch on IsDiagnosis. A diagnosis shows its condition, the fixed text
		/// "Diagnosis only" and the quarters affected; a treatment shows product, dose and note.
		/// Without a treatment each returns string.Empty rather than EMPTY_VALUE, so LoadData skips
		/// the row.
		/// </summary>
		public string LastTreatmentLineTwo
		{
			get { 
				if (LastTreatment == null) return string.Empty;
				if (LastTreatment.IsDiagnosis) return LastTreatment.Condition;
				return LastTreatment.Product;
			}
		}
		
		public string MeatWithholdingLabel
		{
			get { 
				if (LastTreatment == null) return string.Empty;
				return LastTreatment.MeatWithholdingLabel;
			}
		}

		public string LastTreatmentLineThree
		{
			get { 
				if (LastTreatment == null) return string.Empty;
				if (LastTreatment.IsDiagnosis) return "Diagnosis only";
				return LastTreatment.DoseDescription;
			}
		}
		
		public string LastTreatmentLineFour
		{
			get { 
				if (LastTreatment == null) return string.Empty;
				if (LastTreatment.IsDiagnosis) return LastTreatment.QuartersAffected;
				return LastTreatment.Note;
			}
		}
		
		public string LastTreatmentTitle
		{
			get { return "Last Treatment"; }
		}
		
		public bool ShowHealth
		{
			// Health section visibility depends only on whether a last treatment exists.
			get { return LastTreatment != null; }
		}
	}
}
