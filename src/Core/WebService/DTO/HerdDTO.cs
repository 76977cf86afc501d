/*
 * Serializable herd made of its animals and an optional location string that a payload may omit.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class HerdDTO
    {
        [DataMember]
        public IEnumerable<AnimalDTO> Animals { get; set; }

        [DataMember(IsRequired = false)]
        public string Location { get; set; }
    }
}
