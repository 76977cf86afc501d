/*
 * Serializable three-part birth identifier made of a prefix, a year and a sequence number.
 * ToString formats it through the shared domain helper, passing a two-digit year.
 */
using System.Runtime.Serialization;

namespace DORVIREN.MINDALookup.Core.WebService.DTO
{
    [DataContract]
    public class BirthIdDTO
    {
        [DataMember]
        public string Prefix { get; set; }
        [DataMember]
        public int? Year { get; set; }
        [DataMember]
        public int? SequenceNumber { get; set; }

        /// <summary>
        /// Passes TruncatedYear rather than Year, so a four-digit year is shown by its last two
        /// digits.
        /// </summary>
        public override string ToString()
        {
            return MINDASuite.Core.Domain.DomainHelper.BirthId(Prefix, TruncatedYear, SequenceNumber);
        }

        /// <summary>
        /// Excluded from serialization and recomputed from Year on each read.
        /// </summary>
        [IgnoreDataMember]
        public int? TruncatedYear
        {
            get
            {
                if (Year == null)
                {
                    return null;
                }
                else
                {
                    // For year 05, there is no need to preserve the leading zero
                    // for year 1974, we don't need the 19
                    string yearString = Year.ToString();
                    // Keeps only the last two characters, so 2021 becomes 21 and 2005 becomes 5
                    // once parsed; years of one or two digits pass through unchanged.
                    if (yearString.Length > 2)
                    {
                        yearString = yearString.Remove(0, yearString.Length - 2);
                    }
                    return int.Parse(yearString);
                }
            }
        }
    }
}
