/*
 * Serializable record of one calving: birth ID, date, notes and the calf's animal key, with calf
 * sex, fate, assistance level and comments all carried as integer codes.
 */
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class CalvingDTO
    {
        /// <summary>
        /// Marked as not required, so a payload may omit the birth ID and leave it null.
        /// </summary>
        [DataMember(IsRequired=false)]
        public BirthIdDTO BirthId { get; set; }

        [DataMember]
        public DateTime CalvingDate { get; set; }

        [DataMember]
        public int CalfSex { get; set; }

        [DataMember]
        public int CalfFate { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public int CalfAnimalKey { get; set; }

        [DataMember]
        public int AssistanceLevel { get; set; }

        [DataMember]
        public IEnumerable<int> Comments { get; set; }
    }
}
