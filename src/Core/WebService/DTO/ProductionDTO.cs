/*
 * Serializable production summary grouping the latest and previous herd tests, the season-to-date
 * lactation totals and a list of somatic cell count results.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class ProductionDTO
    {
        [DataMember]
        public HerdTestResultDTO LatestTestResults { get; set; }

        [DataMember]
        public HerdTestResultDTO PreviousTestResults { get; set; }

        [DataMember]
        public LactationDTO SeasonToDateResults { get; set; }

        [DataMember]
        public IEnumerable<SccResultDTO> SccResults { get; set; }
    }
}
