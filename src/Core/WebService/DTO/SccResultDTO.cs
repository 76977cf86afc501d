using System;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
	/// <summary>
	/// Serialized through DataContract, so only members marked DataMember take part in the wire
	/// format.
	/// </summary>
	[DataContract]
	public class SccResultDTO
	{
        /// <summary>
        /// Parameterless constructor kept so serializers can create the object before filling its
        /// members.
        /// </summary>
        public SccResultDTO(){}

        /// <summary>
        /// The date of the test result
        /// </summary>
        [DataMember]
        public DateTime TestDate { get; set; }

        /// <summary>
        /// SCC
        /// </summary>
        [DataMember]
        public int SomaticCellCount { get; set; }
    }
}
