/*
 * Serializable season-to-date lactation totals: days in milk, optional parturition and dry-off
 * dates, and volume, fat, protein and solids, each with an IsDerived flag.
 */
using System;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class LactationDTO
    {
        [DataMember]
        public int DaysInMilk { get; set; }

        /// <summary>
        /// Nullable, unlike the herd test date, so either date may be absent from a payload.
        /// </summary>
        [DataMember]
        public DateTime? ParturitionDate { get; set; }

        [DataMember]
        public DateTime? DryOffDate { get; set; }

        [DataMember]
        public double Volume { get; set; }

        [DataMember]
        public bool VolumeIsDerived { get; set; }

        [DataMember]
        public double FatKg { get; set; }

        [DataMember]
        public double FatPercentage { get; set; }

        [DataMember]
        public bool FatIsDerived { get; set; }

        [DataMember]
        public double ProteinKg { get; set; }

        [DataMember]
        public double ProteinPercentage { get; set; }

        [DataMember]
        public bool ProteinIsDerived { get; set; }

        [DataMember]
        public double SolidsKg { get; set; }

        [DataMember]
        public bool SolidsKgIsDerived { get; set; }
    }
}
