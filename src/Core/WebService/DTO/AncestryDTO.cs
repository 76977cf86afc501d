/*
 * Serializable parent details of an animal: the dam's key, management number, name and birth ID,
 * and the sire's key, bull code, name and birth ID. Every numeric identifier is nullable, so any
 * of them may be absent from a payload.
 */
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class AncestryDTO
    {
        [DataMember]
        public int? DamAnimalKey { get; set; }

        [DataMember]
        public int? DamManagementNumber { get; set; }

        [DataMember]
        public string DamName { get; set; }

        [DataMember]
        public BirthIdDTO DamBirthId { get; set; }

        [DataMember]
        public int? SireAnimalKey { get; set; }

        [DataMember]
        public int? SireBullCode { get; set; }

        [DataMember]
        public string SireName { get; set; }

        [DataMember]
        public BirthIdDTO SireBirthId { get; set; }
    }
}
