/*
 * Serializable results of one herd test: somatic cell count with an exceeded flag, morning and
 * evening volumes, fat, protein and solids. Each measure except the cell count carries a companion
 * IsDerived flag.
 */
using System;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class HerdTestResultDTO
    {
        [DataMember]
        public DateTime HerdTestDate { get; set; }

        [DataMember]
        public int SomaticCellCount { get; set; }

        [DataMember]
        public bool SomaticCellCountExceeded { get; set; }

        [DataMember]
        public double AmVolume { get; set; }

        [DataMember]
        public bool AmVolumeIsDerived { get; set; }

        [DataMember]
        public double PmVolume { get; set; }

        [DataMember]
        public bool PmVolumeIsDerived { get; set; }

        /// <summary>
        /// Fat and protein each give kilograms and a percentage, but a single derived flag covers
        /// both figures.
        /// </summary>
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
