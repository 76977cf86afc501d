/*
 * Carries one treatment record for an animal over the web service: the condition and product,
 * dosing, withholding text, dates, completion and health-plan dose counts, and four affected
 * flags.
 */
using System;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
	/// <summary>
	/// Because of DataContract, serializers that honour the attribute include only members marked
	/// DataMember, so a new property without the attribute would be skipped.
	/// </summary>
	[DataContract]
	public class TreatmentDTO
	{
        public TreatmentDTO(){}

        [DataMember]
        public string Condition { get; set; }

        [DataMember]
        public string Product { get; set; }

        /// <summary>
        /// Nullable numbers and dates stay null when absent from the data instead of defaulting to
        /// zero or the minimum date.
        /// </summary>
        [DataMember]
        public int? GivenDoses { get; set; }

        [DataMember]
        public decimal? DoseAmount { get; set; }

        [DataMember]
        public string DoseUnitOfMeasure { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime? ReturnToVatDate { get; set; }

        [DataMember]
        public string MilkWithholding { get; set; }

        [DataMember]
        public string MeatWithholding { get; set; }

        [DataMember]
        public Boolean IsCompleted { get; set; }

        [DataMember]
        public DateTime? CompletedDate { get; set; }

        [DataMember]
        public DateTime? LastTreatmentDate {get;set;}

        [DataMember]
        public int? HealthPlanDosesAdministered { get; set; }

        [DataMember]
        public int? HealthPlanDosesPlanned { get; set; }

        [DataMember]
        public Boolean IsHealthPlan { get; set; }

        [DataMember]
        public Boolean IsLFAffected { get; set; }

        [DataMember]
        public Boolean IsRFAffected { get; set; }

        [DataMember]
        public Boolean IsLRAffected { get; set; }

        [DataMember]
        public Boolean IsRRAffected { get; set; }
    }
}
