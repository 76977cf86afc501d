/*
 * Serializable reproduction history: an optional expected calving date, matings, a pregnancy
 * diagnosis and calvings. The collections are plain sequences, and nothing here orders them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class ReproductionDTO
    {
        [DataMember]
        public DateTime? ExpectedCalvingDate { get; set; }

        [DataMember]
        public IEnumerable<MatingDTO> Matings { get; set; }

        [DataMember]
        public PregnancyDiagnosisDTO PregnancyDiagnosis { get; set; }

        [DataMember]
        public IEnumerable<CalvingDTO> Calvings { get; set; }
    }
}
