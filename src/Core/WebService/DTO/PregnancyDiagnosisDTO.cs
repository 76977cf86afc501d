/*
 * Serializable pregnancy diagnosis made of a date and a free-text status; a missing date
 * deserializes as DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class PregnancyDiagnosisDTO
    {
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Status { get; set; }
    }
}
