/*
 * One breed's share of an animal, in sixteenths. ToString joins the code and the count with no
 * separator, so code "AB" with 12 gives AB12.
 */
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class BreedPortionDTO
    {
        [DataMember]
        public string BreedCode { get; set; }

        [DataMember]
        public int Sixteenths { get; set; }

        public override string ToString()
        {
            return string.Format("{0}{1}", BreedCode, Sixteenths);
        }
    }
}
