/*
 * Data contract for one animal as exchanged with the web service. It combines the animal's
 * identity, breeding and production worth, birth date, ancestry, breed make-up, production,
 * reproduction and treatments. AnimalKey and BirthDate are value types, so when a payload omits
 * them they stay at zero and DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class AnimalDTO
    {
        [DataMember]
        public int AnimalKey { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public BirthIdDTO BirthId { get; set; }

        [DataMember]
        public int? ManagementNumber { get; set; }

        [DataMember]
        public bool IsDnaProfiled { get; set; }

        [DataMember]
        public ConfidenceValueDTO BreedingWorth { get; set; }

        [DataMember]
        public ConfidenceValueDTO ProductionWorth { get; set; }

        [DataMember]
        public DateTime BirthDate { get; set; }

        [DataMember]
        public AncestryDTO Ancestry { get; set; }

        /// <summary>
        /// Sex travels as a plain integer code rather than an enum.
        /// </summary>
        [DataMember]
        public int Sex { get; set; }

        /// <summary>
        /// Each entry is one breed code with its share in sixteenths.
        /// </summary>
        [DataMember]
        public IEnumerable<BreedPortionDTO> Breed { get; set; }

        [DataMember]
        public ProductionDTO Production { get; set; }

        [DataMember]
        public ReproductionDTO Reproduction { get; set; }

        [DataMember]
        public IEnumerable<TreatmentDTO> Treatments { get; set; }
    }
}
