/*
 * A calving record for SQLite whose birth id and birthing codes are derived properties rather than
 * extra columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDASuite.Core.Domain;
using SQLite;

namespace DORVIREN.MINDALookup.Core.Domain.Model
{
	public class Calving
	{
		public int AnimalKey { get; set; }
		public string BirthIdParticipantCode { get; set; }
        public int? BirthIdYear { get; set; }
		public int? BirthIdSequenceNumber { get; set; }
		public DateTime CalvingDate { get; set; }
		public CalfSex CalfSex { get; set; }
		public CalfFate CalfFate { get; set; }
		public string Notes { get; set; }
		public int CalfAnimalKey { get; set; }
		public AssistanceLevel AssistanceLevel { get; set; }

		[Ignore]
		public string BirthId
		{
		    // Computed on every read from the three stored parts, so it is never out of step with
		    // them.
		    get { return DomainHelper.BirthId(BirthIdParticipantCode, BirthIdYear, BirthIdSequenceNumber); }
		}

	    [MaxLength(500)]
	    public string BirthingCodesCSV { get; set; }
	    [Ignore]
		public IEnumerable<BirthingCode> BirthingCodes
		{
			get
			{
				// BirthingCodes reads and writes BirthingCodesCSV, which is limited to 500
				// characters; a non-numeric entry throws FormatException when read, and a null
				// column reads as no codes.
				return (BirthingCodesCSV ?? string.Empty).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(code => (BirthingCode)int.Parse(code)).ToArray();
			}
			// Writes each code's integer value joined by commas, so codes with values 3 and 7 are
			// stored as "3,7".
			set { BirthingCodesCSV = string.Join(",", value.Select(code => ((int)code).ToString())); }
		}
	}
}
