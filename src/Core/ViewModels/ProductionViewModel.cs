/*
 * Turns one animal's herd test record into display strings and flags for a production tab. Each
 * value property first checks one guard: HasLastHerdTest, HasPreviousHerdTest or HasSeasonToDate.
 * If the data is missing it returns "-" or false; otherwise it formats the matching HerdTestInfo
 * field. LoadData reads these properties once Animal is set and arranges them into two sections:
 * the latest test beside season-to-date totals, then the previous test. Each call replaces Data
 * with a new list.
 */
using System;
using System.Collections.Generic;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDALookup.Shared;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
    /// <summary>
    /// A data row with a text label added. LoadData uses it for single-value rows such as SCC and
    /// the previous test date.
    /// </summary>
    public class LabelledDataRowModel : DataRowModel
    {
        public String Label { get; set; }

        public LabelledDataRowModel()
            : base()
        {
        }
    }

    /// <summary>
    /// Animal must be assigned before LoadData or any display property is read. The Has* guards
    /// return false for a null Animal, but ShowDrySince and DrySince read Animal.HerdTestInfo
    /// directly. No member checks HerdTestInfo for null.
    /// </summary>
    public class ProductionViewModel : IAnimalTabViewModel
    {
        /// <summary>
        /// Placeholder for any value that is missing. It also fills the right column of the AM
        /// volume row in LoadData.
        /// </summary>
        private const string EMPTY_VALUE = "-";

        public ProductionViewModel()
            : base()
        {
        }

        private Animal _animal;
        public Animal Animal 
        { 
            get
            {
                return _animal;
            }
            set
            {
                _animal = value;
            }
        }
        public List<DataSectionModel> Data { get; set; }

        /// <summary>
        /// Rows are added in display order. Each call builds a new list, so a list handed out by an
        /// earlier call is not modified.
        /// </summary>
        public void LoadData()
        {
            Data = new List<DataSectionModel>();
            
            DataSectionModel latestHerdTestSection = new DataSectionModel { Header = "Latest Herd Test" };
            // The latest section opens with labelled single-value rows. Next comes a row that puts
            // the "Season TD" heading over the right column. Then come two-column rows, each
            // pairing a latest value on the left with its season-to-date total on the right.
            latestHerdTestSection.Rows.Add(new LabelledDataRowModel() { Label = SomaticCellCountTitle, Value = LatestSomaticCellCount });
            // The "SCC Exceeded" row takes its value from the season-to-date record, not the
            // latest test. It shows "-" whenever HasSeasonToDate is false, even if a latest test
            // exists.
            latestHerdTestSection.Rows.Add(new LabelledDataRowModel() { Label = ExceededTitle, Value = SeasonToDateSomaticCellCount });
            latestHerdTestSection.Rows.Add(new RightColumnTitleDataRowModel() { Value = SeasonToDateTitle } );
            // Season-to-date volume sits only on the PM row, with its own derived flag in
            // Derived2. The AM row gets "-" on the right, so the season volume appears once.
            latestHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = PMVolumeTitle, Value = LatestPMVolume, Derived = LatestPMVolumeIsDerived, Value2 = SeasonToDateVolume, Derived2 = SeasonToDateVolumeIsDerived });
            latestHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = AMVolumeTitle, Value = LatestAMVolume, Derived = LatestAMVolumeIsDerived, Value2 = EMPTY_VALUE });
            // Only the volume rows set derived flags. The solids, fat and protein rows set neither
            // Derived nor Derived2.
            latestHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = MilkSolidsKgTitle, Value = LatestMilkSolidsKg, Value2 = SeasonToDateMilkSolidsKg });
            latestHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = FatKgTitle, Value = LatestFatKg, Value2 = SeasonToDateFatKg });
            latestHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = FatPercentageTitle, Value = LatestFatPercentage, Value2 = SeasonToDateFatPercentage });
            latestHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = ProteinKgTitle, Value = LatestProteinKg, Value2 = SeasonToDateProteinKg });
            latestHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = ProteinPercentageTitle, Value = LatestProteinPercentage, Value2 = SeasonToDateProteinPercentage });
            Data.Add(latestHerdTestSection);

            DataSectionModel previousHerdTestSection = new DataSectionModel { Header = "Previous Herd Test" };
            // The difference row has an empty label and carries PreviousHerdTestDifferenceString
            // directly beneath the date row.
            previousHerdTestSection.Rows.Add(new LabelledDataRowModel() { Label = "Date", Value = PreviousHerdTestDate });
            previousHerdTestSection.Rows.Add(new LabelledDataRowModel() { Label = string.Empty, Value = PreviousHerdTestDifferenceString });
            // Previous-test rows use the two-column type but set only the left value and, for the
            // volumes, the left derived flag.
            previousHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = SomaticCellCountTitle, Value = PreviousSomaticCellCount });
            previousHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = PMVolumeTitle, Value = PreviousPMVolume, Derived = PreviousPMVolumeIsDerived });
            previousHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = AMVolumeTitle, Value = PreviousAMVolume, Derived = PreviousAMVolumeIsDerived });
            previousHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = MilkSolidsKgTitle, Value = PreviousMilkSolidsKg });
            previousHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = FatKgTitle, Value = PreviousFatKg });
            previousHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = FatPercentageTitle, Value = PreviousFatPercentage });
            previousHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = ProteinKgTitle, Value = PreviousProteinKg });
            previousHerdTestSection.Rows.Add(new TwoColumnDataRowModel { Label = ProteinPercentageTitle, Value = PreviousProteinPercentage });
            Data.Add(previousHerdTestSection);
        }

        /// <summary>
        /// Empty when no dry-off date is stored. Otherwise the date goes through ToShortDateString,
        /// so its layout follows the current culture's short date pattern.
        /// </summary>
        public string DrySince
        {
            get
            {
                if (!ShowDrySince)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format("Dry since {0}", Animal.HerdTestInfo.DryOffDate.Value.ToShortDateString());
                }
            }
        }

        /// <summary>
        /// Reads Animal.HerdTestInfo with no null check on Animal, so Animal must be set first.
        /// DrySince relies on this check before reading DryOffDate.Value.
        /// </summary>
        public bool ShowDrySince
        {
            get
            {
                return Animal.HerdTestInfo.DryOffDate.HasValue;
            }
        }

        /// <summary>
        /// For 120 season-to-date days this gives "Production after 120 days in milk". When
        /// ShowDaysInMilk is false it is empty.
        /// </summary>
        public string DaysInMilkDisplay
        {
            get
            {
                if (!ShowDaysInMilk)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format("Production after {0} days in milk", Animal.HerdTestInfo.SeasonToDateDaysInMilk.HasValue ? Animal.HerdTestInfo.SeasonToDateDaysInMilk.ToString() : "0");
                }
            }
        }

        /// <summary>
        /// Requires season-to-date data and a stored day count above zero. A null or zero count
        /// hides the line.
        /// </summary>
        public bool ShowDaysInMilk
        {
            get
            {
                if (HasSeasonToDate && Animal.HerdTestInfo.SeasonToDateDaysInMilk.HasValue)
                {
                    return Animal.HerdTestInfo.SeasonToDateDaysInMilk.Value > 0;
                }

                return false;
            }
        }

        /// <summary>
        /// Shows the latest test date, then in brackets either GetDifferenceString's text, when the
        /// test falls in the current season, or the fixed text "Last season".
        /// </summary>
        public string LastHerdTestDiplay
        {
            get
            {
                if (!ShowLastHerdTest)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format("Last herd test {0} ({1})", Animal.HerdTestInfo.LatestHerdTestDate.Value.ToShortDateString(), 
                        LastHerdTestIsCurrentSeason ? Animal.HerdTestInfo.LatestHerdTestDate.Value.GetDifferenceString() : "Last season");
                }

            }
        }

        /// <summary>
        /// Needs both the latest-test flag and a stored date, because the display text reads
        /// LatestHerdTestDate.Value and Nullable.Value throws when empty.
        /// </summary>
        public bool ShowLastHerdTest
        {
            get
            {
                if (HasLastHerdTest)
                {
                    return Animal.HerdTestInfo.LatestHerdTestDate.HasValue;
                }

                return false;
            }
        }

        /// <summary>
        /// Fixed row labels read by LoadData. The SCC, volume, solids, fat and protein labels are
        /// used in both sections.
        /// </summary>
        public string SomaticCellCountTitle
        {
            get
            {
                return "SCC";
            }
        }

        public string AMVolumeTitle
        {
            get
            {
                return "AM Volume (l)";
            }
        }

        public string PMVolumeTitle
        {
            get
            {
                return "PM Volume (l)";
            }
        }

        public string MilkSolidsKgTitle
        {
            get
            {
                return "Milk Solids (kg)";
            }
        }

        public string FatKgTitle
        {
            get
            {
                return "Fat (kg)";
            }
        }

        public string FatPercentageTitle
        {
            get
            {
                return "Fat (%)";
            }
        }

        public string ProteinKgTitle
        {
            get
            {
                return "Protein (kg)";
            }
        }

        public string ProteinPercentageTitle
        {
            get
            {
                return "Protein (%)";
            }
        }

        public string LastTestTitle
        {
            get
            {
                return "Last Test";
            }
        }

        /// <summary>
        /// Heading that LoadData places over the right column of the latest section.
        /// </summary>
        public string SeasonToDateTitle
        {
            get
            {
                return "Season TD";
            }
        }

        /// <summary>
        /// Label for the latest-section row whose value comes from SeasonToDateSomaticCellCount.
        /// </summary>
        public string ExceededTitle
        {
            get
            {
                return "SCC Exceeded";
            }
        }

        /// <summary>
        /// A null Animal gives false, so each Latest value below returns "-" and each Latest flag
        /// returns false without reading HerdTestInfo.
        /// </summary>
        public bool HasLastHerdTest
        {
            get { return Animal != null && Animal.HerdTestInfo.HasLatestHerdTest; }
        }

        /// <summary>
        /// With no latest test this reports true instead of reading LatestHerdTestDate. Otherwise
        /// the date's IsCurrentSeason extension decides.
        /// </summary>
        public bool LastHerdTestIsCurrentSeason
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return true;
                }

                return Animal.HerdTestInfo.LatestHerdTestDate.Value.IsCurrentSeason();
            }
        }

        /// <summary>
        /// The raw count is converted with ToString, not through the Format helpers the other
        /// latest values use.
        /// </summary>
        public string LatestSomaticCellCount
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return EMPTY_VALUE;
                }
                
                return Animal.HerdTestInfo.LatestSomaticCellCount.ToString();
            }
        }

        /// <summary>
        /// Latest volumes go through FormatOneDecimalPlace. Latest kilograms and percentages below
        /// use FormatTwoDecimalPlaces.
        /// </summary>
        public string LatestAMVolume
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatOneDecimalPlace(Animal.HerdTestInfo.LatestAMVolume);
            }
        }

        public string LatestPMVolume
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatOneDecimalPlace(Animal.HerdTestInfo.LatestPMVolume);
            }
        }

        /// <summary>
        /// Reads LatestSolidsKg from HerdTestInfo for the "Milk Solids (kg)" row.
        /// </summary>
        public string LatestMilkSolidsKg
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.LatestSolidsKg);
            }
        }

        public string LatestFatKg
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.LatestFatKg);
            }
        }

        public string LatestFatPercentage
        {

            get
            {
                if (!HasLastHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.LatestFatPercentage);
            }
        }

        public string LatestProteinKg
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.LatestProteinKg);
            }
        }

        public string LatestProteinPercentage
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.LatestProteinPercentage);
            }
        }

        /// <summary>
        /// With no latest test each derived flag is false, so a missing test never marks a value as
        /// derived.
        /// </summary>
        public bool LatestAMVolumeIsDerived
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.LatestAMVolumeIsDerived;
            }
        }

        public bool LatestPMVolumeIsDerived
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.LatestPMVolumeIsDerived;
            }
        }

        /// <summary>
        /// The fat, protein and solids flags follow the same guard as the volume flags.
        /// </summary>
        public bool LatestFatIsDerived
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.LatestFatIsDerived;
            }
        }

        public bool LatestProteinIsDerived
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.LatestProteinIsDerived;
            }
        }

        public bool LatestSolidsIsDerived
        {
            get
            {
                if (!HasLastHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.LatestSolidsIsDerived;
            }
        }

        /// <summary>
        /// Same null rule as HasLastHerdTest, applied to the previous test: a null Animal gives
        /// false, and the Previous values below return "-" or false.
        /// </summary>
        public bool HasPreviousHerdTest
        {
            get { return Animal != null && Animal.HerdTestInfo.HasPreviousHerdTest; }
        }

        /// <summary>
        /// Checks HasPreviousHerdTest rather than the date. With a stored date but the flag false,
        /// it reports true without reading the date.
        /// </summary>
        public bool PreviousHerdTestIsCurrentSeason
        {
            get
            {
                if (! HasPreviousHerdTest)
                {
                    return true;
                }

                return Animal.HerdTestInfo.PreviousHerdTestDate.Value.IsCurrentSeason();
            }
        }

        public string PreviousHerdTest
        {
            get
            {
                return "Previous herd test";
            }
        }

        /// <summary>
        /// Guards on the date itself rather than HasPreviousHerdTest, so the date can show while
        /// the previous measurements show "-". The "dd/MM/yyyy" pattern fixes day-month-year order,
        /// but .NET replaces the "/" with the current culture's date separator.
        /// </summary>
        public string PreviousHerdTestDate
        {
            get 
            {
                if (Animal == null || ! Animal.HerdTestInfo.PreviousHerdTestDate.HasValue)
                {
                    return EMPTY_VALUE;
                }

                return Animal.HerdTestInfo.PreviousHerdTestDate.Value.ToString("dd/MM/yyyy"); 
            }
        }

        /// <summary>
        /// Returns "-" without a stored previous date, "Last season" for an earlier season, or
        /// otherwise GetDifferenceString measured against the latest test date.
        /// </summary>
        public string PreviousHerdTestDifferenceString
        {
            get
            {
                if (Animal == null || ! Animal.HerdTestInfo.PreviousHerdTestDate.HasValue)
                {
                    return EMPTY_VALUE;
                }

                // If the previous date is set but HasPreviousHerdTest is false,
                // PreviousHerdTestIsCurrentSeason returns true and this branch runs anyway.
                if (PreviousHerdTestIsCurrentSeason)
                {
                    // Passes LatestHerdTestDate.Value, so this branch relies on a latest test date
                    // being stored alongside the previous one.
                    return Animal.HerdTestInfo.PreviousHerdTestDate.Value.GetDifferenceString(Animal.HerdTestInfo.LatestHerdTestDate.Value, "earlier", "time", true);
                }
                else
                {
                    return "Last season";
                }
            }
        }

        /// <summary>
        /// Like the latest count, the raw number is converted with ToString rather than a Format
        /// helper.
        /// </summary>
        public string PreviousSomaticCellCount
        {
            get
            {
                if (! HasPreviousHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Animal.HerdTestInfo.PreviousSomaticCellCount.ToString();
            }
        }

        /// <summary>
        /// Previous volumes are formatted with FormatOneDecimalPlace, matching the latest volumes.
        /// </summary>
        public string PreviousAMVolume
        {
            get
            {
                if (! HasPreviousHerdTest)
                {
                    return EMPTY_VALUE;
                    
                }

                return Format.FormatOneDecimalPlace(Animal.HerdTestInfo.PreviousAMVolume);
            }
        }

        public string PreviousPMVolume
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return EMPTY_VALUE;
                    
                }

                return Format.FormatOneDecimalPlace(Animal.HerdTestInfo.PreviousPMVolume);
            }
        }

        /// <summary>
        /// Previous kilograms and percentages use FormatTwoDecimalPlaces, matching the latest ones,
        /// and read PreviousSolidsKg for milk solids.
        /// </summary>
        public string PreviousMilkSolidsKg
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.PreviousSolidsKg);
            }
        }

        public string PreviousFatKg
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.PreviousFatKg);
            }
        }

        public string PreviousFatPercentage
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.PreviousFatPercentage);
            }
        }

        public string PreviousProteinKg
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.PreviousProteinKg);
            }
        }

        public string PreviousProteinPercentage
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.PreviousProteinPercentage);
            }
        }

        /// <summary>
        /// Previous derived flags are false without a previous test. LoadData passes the AM and PM
        /// ones as the left derived flag of the previous volume rows.
        /// </summary>
        public bool PreviousAMVolumeIsDerived
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.PreviousAMVolumeIsDerived;
            }
        }

        public bool PreviousPMVolumeIsDerived
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.PreviousPMVolumeIsDerived;
            }
        }

        public bool PreviousFatIsDerived
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.PreviousFatIsDerived;
            }
        }

        public bool PreviousProteinIsDerived
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.PreviousProteinIsDerived;
            }
        }

        public bool PreviousSolidsIsDerived
        {
            get
            {
                if (!HasPreviousHerdTest)
                {
                    return false;
                }

                return Animal.HerdTestInfo.PreviousSolidsIsDerived;
            }
        }

        /// <summary>
        /// A null Animal or a missing season record makes each SeasonToDate value below "-" and
        /// each SeasonToDate flag false.
        /// </summary>
        public bool HasSeasonToDate
        {
            get { return Animal != null && Animal.HerdTestInfo.HasSeasonToDate; }
        }

        /// <summary>
        /// The exceeded value is already a string in HerdTestInfo and is returned as stored, with
        /// no formatting.
        /// </summary>
        public string SeasonToDateSomaticCellCount
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return EMPTY_VALUE;
                }

                return Animal.HerdTestInfo.SeasonToDateSomaticCellCountExceeded;
            }
        }

        /// <summary>
        /// Season volume and the season kilogram totals use FormatNoDecimalPlaces, while the season
        /// percentages below keep FormatTwoDecimalPlaces.
        /// </summary>
        public string SeasonToDateVolume
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatNoDecimalPlaces(Animal.HerdTestInfo.SeasonToDateVolume);
            }
        }

        public string SeasonToDateMilkSolidsKg
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatNoDecimalPlaces(Animal.HerdTestInfo.SeasonToDateSolidsKg);
            }
        }

        public string SeasonToDateFatKg
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatNoDecimalPlaces(Animal.HerdTestInfo.SeasonToDateFatKg);
            }
        }

        /// <summary>
        /// Season percentages use the same two-decimal formatting as the per-test percentages.
        /// </summary>
        public string SeasonToDateFatPercentage
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.SeasonToDateFatPercentage);
            }
        }

        public string SeasonToDateProteinKg
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatNoDecimalPlaces(Animal.HerdTestInfo.SeasonToDateProteinKg);
            }
        }

        public string SeasonToDateProteinPercentage
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return EMPTY_VALUE;
                }

                return Format.FormatTwoDecimalPlaces(Animal.HerdTestInfo.SeasonToDateProteinPercentage);
            }
        }

        /// <summary>
        /// LoadData passes this flag as Derived2 on the PM volume row, beside the season volume.
        /// </summary>
        public bool SeasonToDateVolumeIsDerived
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return false;
                }

                return Animal.HerdTestInfo.SeasonToDateVolumeIsDerived;
            }
        }
        
        /// <summary>
        /// The season fat, protein and solids flags follow the same HasSeasonToDate guard and
        /// return false when the season record is missing.
        /// </summary>
        public bool SeasonToDateFatIsDerived
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return false;
                }

                return Animal.HerdTestInfo.SeasonToDateFatIsDerived;
            }
        }

        public bool SeasonToDateProteinIsDerived
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return false;
                }

                return Animal.HerdTestInfo.SeasonToDateProteinIsDerived;
            }
        }

        public bool SeasonToDateSolidsKgIsDerived
        {
            get
            {
                if (!HasSeasonToDate)
                {
                    return false;
                }

                return Animal.HerdTestInfo.SeasonToDateSolidsKgIsDerived;
            }
        }
    }
}
