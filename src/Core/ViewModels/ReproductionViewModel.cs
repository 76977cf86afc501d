/*
 * Builds the display sections for an animal's reproduction tab from its Animal record. LoadData
 * discards the previous Data and rebuilds it. It first adds a Current section with the PD status,
 * the expected calving, the latest mating, the last heat and earlier matings with their return
 * intervals. It then adds one section per calving, or a single no-data section when there are
 * none. The helpers and the public string properties all read the assigned Animal directly, so
 * Animal must be set before LoadData or any of them is used.
 */
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDALookup.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORVIREN.MINDALookup.Core.ViewModels
{
    public class ReproductionViewModel : IAnimalTabViewModel
    {
        /// <summary>
        /// Placeholder shown wherever a value is missing, such as an absent PD status, mating date
        /// or heat date.
        /// </summary>
        public const string EMPTY_VALUE = "-";
        public readonly string NoDataMessage = "This animal has no recorded calvings";

        Animal _animal;
        public Animal Animal
        {
            get { return _animal; }
            set { _animal = value; }
        }

        public List<DataSectionModel> Data { get; set; }


        /// <summary>
        /// Returns 6 January of the season that contains date: that year's date on or after 6
        /// January, the previous year's before it. For example, 10 March 2021 gives 6 January 2021,
        /// and 3 January 2021 gives 6 January 2020.
        /// </summary>
        DateTime GetSeasonStartDate(DateTime date)
        {
            if(date.Date >= new DateTime(date.Year, 1,6))
            {
                return new DateTime(date.Year, 1, 6);
            } else
            {
                return new DateTime(date.Year-1, 1, 6);
            }
        }

        public void LoadData()
        {
            // A fresh list on each call, so calling LoadData again after changing Animal replaces
            // the sections rather than appending to them.
            Data = new List<DataSectionModel>();
            
            if (ShowCurrentSection)
            {
                DataSectionModel currentSection = new DataSectionModel { Header = CurrentTitle };
                currentSection.Rows.Add(new LabelledDataRowModel { Label = PDTitle, Value = string.IsNullOrEmpty(Animal.Characteristics.PregnancyDiagnosisStatus) ? EMPTY_VALUE : Animal.Characteristics.PregnancyDiagnosisStatus } );
                // The .Value calls are reached only when ShowExpectedCalving is true, which
                // requires ExpectedCalvingDate to be non-null; otherwise both rows show the
                // placeholder.
                currentSection.Rows.Add(new LabelledDataRowModel { Label = ExpectedCalvingTitle,Value = ShowExpectedCalving ? Animal.Characteristics.ExpectedCalvingDate.Value.ToString("dd/MM/yyyy") : EMPTY_VALUE});
                currentSection.Rows.Add(new LabelledDataRowModel(){Label = string.Empty, Value = ShowExpectedCalving ? Animal.Characteristics.ExpectedCalvingDate.Value.GetDifferenceString() : EMPTY_VALUE});

                currentSection.Rows.Add(new LabelledDataRowModel{ Label = LastMatingTitle, Value = LastMatingDate});
                currentSection.Rows.Add(new LabelledDataRowModel { Label = string.Empty, Value = LastMatingDifferenceString });
                // The bull row appears only when the latest dated mating names a bull, so this
                // section's row count varies.
                if(LatestMating != null && !string.IsNullOrEmpty(LatestMating.BullName))
                {
                    currentSection.Rows.Add(new LabelledDataRowModel { Label = string.Empty, Value = LatestMating.BullName });
                }


                currentSection.Rows.Add(new LabelledDataRowModel { Label = LastPreMatingHeatTitle, Value = LastPreMatingHeat});

                // Takes the dated matings, drops the first one in list order (the same one
                // LatestMating returns, already shown above) and sorts the rest newest first.
                IOrderedEnumerable<Mating> matings = Animal.Matings.Where(x => x.MatingDate.HasValue).Skip(1).Where(m => m.MatingDate.HasValue).OrderByDescending(m => m.MatingDate);
                Mating prev = LatestMating;
                    if(prev != null)
                {
                    foreach (Mating mating in matings)
                    {
                        // prev is always the more recent mating. An interval row is added only if
                        // this mating falls in prev's season: with prev on 20 Oct 2021 the season
                        // starts 6 Jan 2021, so 30 Sep 2021 gets a row but 15 Dec 2020 does not.
                        if(prev.MatingDate != null && mating.MatingDate >= GetSeasonStartDate(prev.MatingDate.Value))
                        {
                            string value = string.Format("{0} return interval", mating.MatingDate.Value.GetDifferenceString(prev.MatingDate.Value, string.Empty, string.Empty));
                            currentSection.Rows.Add(new LabelledDataRowModel { Value = value, Deemphasised = true });
                        }

                        currentSection.Rows.Add(new LabelledDataRowModel { Label = PreviousMatingTitle, Value = mating.MatingDate.HasValue ? mating.MatingDate.Value.ToString("dd/MM/yyyy") : EMPTY_VALUE});
                        currentSection.Rows.Add(new LabelledDataRowModel { Label = string.Empty, Value = (mating.MatingDate.HasValue ? mating.BullName : EMPTY_VALUE) });

                        // Each interval is measured against the mating handled just before, so the
                        // intervals chain from newest to oldest.
                        prev = mating;
                    }
                }
                
                Data.Add(currentSection);
            }



            if (Animal.Calvings.Count > 0)
            {
                // One section per calving, in the list's own order; the birthing codes and notes
                // rows appear only when present.
                foreach(Calving calving in Animal.Calvings)
                {
                    DataSectionModel previousSection = new DataSectionModel{ Header = "Previous Calving" };

                    previousSection.Rows.Add(new LabelledDataRowModel{ Label = "Date", Value = calving.CalvingDate.ToString("dd/MM/yyyy") });
                    previousSection.Rows.Add(new LabelledDataRowModel { Label = CalfTitle, Value = calving.CalfSex.Description() + ", " + calving.CalfFate.Description()});
                    previousSection.Rows.Add(new LabelledDataRowModel { Label = string.Empty, Value = string.IsNullOrEmpty(calving.BirthId) ? "No birth ID" : calving.BirthId });
                    if (calving.BirthingCodes.Any())
                    {
                        previousSection.Rows.Add(new LabelledDataRowModel { Label = string.Empty, Value = string.Join(", ", calving.BirthingCodes.Select(code => code.Description()))});
                    }
                    if (!string.IsNullOrEmpty(calving.Notes))
                    {
                        previousSection.Rows.Add(new LabelledDataRowModel { Label = string.Empty, Value = calving.Notes });
                    }
                    previousSection.Rows.Add(new LabelledDataRowModel { Label = string.Empty, Value = calving.AssistanceLevel.Description() });

                    Data.Add(previousSection);
                }
            } else
            {
                // With no calvings a single section still appears, holding one plain DataRowModel
                // with the no-data message.
                DataSectionModel nodataSection = new DataSectionModel
                {
                    Header = "Previous Calving",
                    Rows = new List<DataRowModel>
                {
                    new DataRowModel
                    {
                        Value = NoDataMessage
                    }
                }
                };

                Data.Add(nodataSection);
            }
        }

    /// <summary>
    /// First mating in list order that has a date, or null; nothing here sorts, so which mating
    /// counts as latest depends on how Matings is ordered.
    /// </summary>
    Mating LatestMating { get { return Animal.Matings.FirstOrDefault(o => o.MatingDate.HasValue); } }
    /// <summary>
    /// First calving in list order, or null when there are none.
    /// </summary>
    Calving LatestCalving { get { return Animal.Calvings.FirstOrDefault(); } }

        /// <summary>
        /// True when the latest dated mating is later than the most recent calving date, which is
        /// found with Max rather than by list order; false when there is no dated mating or no
        /// calving.
        /// </summary>
        bool HasMatedSinceLastCalving
        {
            get
            {
                if(LatestMating != null && Animal.Calvings.Any())
                {
                    DateTime latestCalvingDate = Animal.Calvings.Max(c => c.CalvingDate);
                    return latestCalvingDate < LatestMating.MatingDate.GetValueOrDefault();
                }
                return false;
            }
        }

        /// <summary>
        /// Always true, so LoadData always builds the Current section.
        /// </summary>
        bool ShowCurrentSection { get { return true; } }

        public string CurrentTitle
        {
            get
            {
                return "Current";
            }
        }


        public string ExpectedCalvingTitle
        {
            get
            {
                return "Exp. Calving";
            }
        }

        public string PDTitle
        {
            get
            {
                return "PD";
            }
        }

        public string LastMatingTitle
        {
            get
            {
                return "Last Mating";
            }
        }

        public string LastPreMatingHeatTitle
        {
            get
            {
                return "Last Heat";
            }
        }

        public string PreviousMatingTitle
        {
            get
            {
                return "Prev. Mating";
            }
        }


        public string PreviousCalvingTitle
        {
            get
            {
                return "Prev. Calving";
            }
        }

        public string CalfTitle
        {
            get
            {
                return "Calf";
            }
        }
        /// <summary>
        /// True only with a dated mating, an expected calving date that is not DateTime.MinValue,
        /// and either no calving or a first-listed calving dated before that mating.
        /// </summary>
        public bool ShowExpectedCalving
        {
            get
            {
                if (LatestMating != null && Animal.Characteristics.ExpectedCalvingDate != null)
                {
                    if (LatestCalving == null || LatestCalving.CalvingDate < LatestMating.MatingDate )
                    {
                        return Animal.Characteristics.ExpectedCalvingDate.Value != DateTime.MinValue;
                    }
                }
                return false;
            }
        }

        public string LastCalving
        {
            get
            {
                if (LatestCalving == null)
                {
                    return string.Empty;
                }
                // Day and short month, followed by the difference string in brackets.
                return String.Format("{0} ({1})", LatestCalving.CalvingDate.ToString("dd MMM"), LatestCalving.CalvingDate.GetDifferenceString());
            }
        }

        public string LastMatingDifferenceString
        {
            get
            {
                if(LatestMating == null || !LatestMating.MatingDate.HasValue)
                {
                    return EMPTY_VALUE;
                }
                return LatestMating.MatingDate.Value.GetDifferenceString();
            }
        }

        public string LastMatingDate
        {
            get
            {
                if(LatestMating == null || !LatestMating.MatingDate.HasValue)
                {
                    return EMPTY_VALUE;
                }
                return LatestMating.MatingDate.Value.ToString("dd/MM/yyyy");
            }
        }

        public string LastPreMatingHeat
        {
            get
            {
                // Descending order puts matings without a heat date last and the filter drops
                // them, so this gives the newest heat date across all matings, whatever the list
                // order.
                Mating latestMatingWithPreMatingHeat = Animal.Matings.OrderByDescending(x => x.PreMatingHeatDate).Where(x => x.PreMatingHeatDate.HasValue).FirstOrDefault();
                if(latestMatingWithPreMatingHeat == null)
                {
                    return EMPTY_VALUE;
                }
                return latestMatingWithPreMatingHeat.PreMatingHeatDate.Value.ToString("dd/MM/yyyy");
            }
        }
    }
}
