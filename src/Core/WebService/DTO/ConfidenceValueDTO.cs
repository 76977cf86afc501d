/*
 * A decimal value with an optional reliability; when reliability is omitted it deserializes as
 * zero.
 */
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class ConfidenceValueDTO
    {
        [DataMember]
        public decimal Value { get; set; }

        [DataMember(IsRequired = false)]
        public decimal Reliability { get; set; }
    }
}
