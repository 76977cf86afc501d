/*
 * Serializable mating record with the bull's name and an optional bull key. Both dates are
 * nullable, so a record may carry a heat date only, a mating date only, or neither.
 */
using System;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class MatingDTO
    {
        [DataMember]
        public DateTime? MatingDate { get; set; }

        [DataMember]
        public DateTime? PreMatingHeatDate { get; set; }

        [DataMember]
        public string BullName { get; set; }

        [DataMember]
        public int? BullAnimalKey { get; set; }
    }
}
