/*
 * Models one treatment or diagnosis for an animal as stored SQLite columns, plus unstored
 * properties that turn them into display text. The derived values choose between completed,
 * last-treatment and created dates, build dose and quarter strings, and work out milk and meat
 * withholding notes against today's date. Because of that, Note, MeatWithholdingLabel and Header
 * can return different text on different days for the same row.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DORVIREN.MINDASuite.Core.Utilities;
using DORVIREN.MINDALookup.Shared;
using SQLite;

namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    public class Treatment
    {
        #region DB fields

        public int AnimalKey { get; set; }
        public string Condition { get; set; }
        public string Product { get; set; }
        public int? GivenDoses { get; set; }
        public decimal? DoseAmount { get; set; }
        public string DoseUnitOfMeasure { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? ReturnToVatDate { get; set; }
        public string MilkWithholding { get; set; }
        public string MeatWithholding { get; set; }

        public bool IsCompleted { get; set; }
        public DateTime? CompletedDate { get; set; }
        public DateTime? LastTreatmentDate { get; set; }

        public int? HealthPlanDosesAdministered { get; set; }
        public int? HealthPlanDosesPlanned { get; set; }


        public bool IsHealthPlan { get; set; }
        public bool IsLFAffected { get; set; }
        public bool IsRFAffected { get; set; }
        public bool IsLRAffected { get; set; }
        public bool IsRRAffected { get; set; }

        #endregion

        #region Derived properties

        [Ignore]
        public DateTime EventDate
        {
            get
            {
                // Health plans prefer LastTreatmentDate and other treatments prefer CompletedDate;
                // each uses the other date as its fallback.
                var eventDate = IsHealthPlan ?
                    (LastTreatmentDate ?? CompletedDate) :
                    ( CompletedDate ?? LastTreatmentDate );

                // CreatedDate is non-nullable, so this final fallback makes the Value read below
                // unable to throw.
                eventDate = eventDate ?? CreatedDate;

                return eventDate.Value;
            }
        }

        [Ignore]
        public bool IsDiagnosis
        {
            // A blank or whitespace-only Product marks the record as a diagnosis rather than a
            // treatment.
            get { return string.IsNullOrWhiteSpace(Product); }
        }

        [Ignore]
        public string DoseDescription
        {
            get { return DoseQuantity; }
        }

        [Ignore]
        public string QuartersAffected
        {
            get
            {
                var separator = ", ";

                var quarters = new[] { IsLFAffected ? "LF" : string.Empty , 
                        IsRFAffected ? "RF": string.Empty, IsLRAffected ? "LR": string.Empty,
                        IsRRAffected ? "RR": string.Empty};
                
                // Filtering out blanks prevents stray separators: LF and RR affected gives "LF,
                // RR", and no quarters gives an empty string.
                return string.Join(separator, quarters.Where(s=>!string.IsNullOrWhiteSpace(s)));
            }
        }

        [Ignore]
        public string DoseQuantity
        {
            get
            {
                // GivenDoses 3, DoseAmount 5 and unit "ML" give "3 x 5 ml"; with everything null
                // the result is a single space, because the format always inserts one.
                return string.Format("{0}{1} {2}",
                                     GivenDoses.HasValue ? string.Format("{0} x ", GivenDoses) : string.Empty,
                                     DoseAmount != null ? DoseAmount.ToString() : string.Empty,
                                     DoseUnitOfMeasure  != null ? DoseUnitOfMeasure.ToLower() : string.Empty);
            }
        }

        [Ignore]
        public bool HealthPlanInProgress
        {
            get
            {
                return IsHealthPlan && IsCompleted == false;
            }
        }

        [Ignore]
        public string HealthPlanProgress
        {
            get
            {
                // Null counts format as empty text; 2 of 5 on an unfinished plan gives "Dose 2 of
                // 5 In progress".
                var progress = string.Format("Dose {0} of {1}",
                         HealthPlanDosesAdministered,
                         HealthPlanDosesPlanned);

                if (HealthPlanInProgress)
                    progress += " In progress";

                return progress;
            }
        }

        [Ignore]
        public string Note
        {
            get
            {
                var note = string.Empty;

                // A return-to-vat date takes priority, so the milk withholding text is shown only
                // when no such date exists; only the date part is compared with today.
                if (ReturnToVatDate != null)
                    note = string.Format("Back in vat {0}",
                        ReturnToVatDate.Value.Date == DateTime.Today
                            ? "today"
                            : ReturnToVatDate.Value.GetDifferenceString());
                else if (string.IsNullOrWhiteSpace(MilkWithholding) == false)
                    note = string.Format("Milk Withheld {0}", MilkWithholding);

                return note;
            }
        }

         [Ignore]
         public string MeatWithholdingLabel
        {
            get
            {
                // Extract numeric value from meat withholding
                // Assumption: MeatWithholding varchar contains text, presumably number of days
                int numDays;
                // Every character except digits and dots is stripped before int parsing, so "10
                // days" yields 10, while text such as 2.5 keeps its dot, fails parsing and
                // produces no label.
                if (!string.IsNullOrEmpty(MeatWithholding) &&
                    int.TryParse(Regex.Replace(MeatWithholding, @"[^.0-9]", ""), out numDays))
                {
                    // Goal: -10 days if withholding is up to 10 days
                    // 3rd of July + 10 days => returned date => 13th of July
                    if (LastTreatmentDate.HasValue && DateTime.Now.Date <= LastTreatmentDate.Value.AddDays(numDays))
                    {
                        // These are the days left until the last treatment date plus the
                        // withholding period: 10 days of withholding from a treatment 7 days ago
                        // leaves 3.
                        int days = Math.Abs(Convert.ToInt32((DateTime.Now.Date - LastTreatmentDate.Value.AddDays(numDays)).TotalDays));
                        // Zero and one both take the singular, so the final day reads "Meat
                        // withheld 0 day".
                        return "Meat withheld " + (days > 1 ? days + " days" : days + " day");
                    }
                }

                return string.Empty;
            }
        }

        [Ignore]
        public string Header
        {
            get
            {
                // Unlike EventDate, this has no CreatedDate fallback, so a record with neither
                // date shows "Pending".
                var headerDate = CompletedDate ?? LastTreatmentDate;
                if (headerDate == null) return "Pending";
                // Dates in the current year show day and short month; dates in other years show
                // the full day/month/year.
                return headerDate.Value.ToString(headerDate.Value.Year == DateTime.Today.Year ? "dd MMM" : "dd/MM/yyyy");
            }
        }

        #endregion Derived properties
    }
}
