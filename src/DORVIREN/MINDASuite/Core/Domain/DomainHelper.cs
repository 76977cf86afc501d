using System.Text.RegularExpressions;

namespace DORVIREN.MINDASuite.Core.Domain
{
	public static class DomainHelper
	{
		public static readonly Regex BirthIDRegex = new Regex(@"^[A-Z]{4}-\d{2}-\d+$");
		public static readonly Regex BirthIDPrefixRegex = new Regex(@"^[A-Z]{4}$");

		/// <summary>
		/// Gives PREFIX-YY-SEQ, e.g. "JWPY-08-1234", or null when any part is missing.
		/// </summary>
		public static string BirthId(string prefix, int? year, int? sequenceNumber)
		{
			if (string.IsNullOrWhiteSpace(prefix) || year == null || sequenceNumber == null)
			{
				return null;
			}
			return string.Format("{0}-{1:00}-{2}", prefix, year.Value, sequenceNumber.Value);
		}

		/// <summary>
		/// Typed text gives the same birth ID as the stored parts: the prefix is trimmed and
		/// upper-cased, year and sequence are read as numbers, so "8" and "08" match.
		/// </summary>
		public static string BirthId(string prefix, string year, string sequenceNumber)
		{
			int yearNumber;
			int sequence;
			if (prefix == null || !int.TryParse(year, out yearNumber) || !int.TryParse(sequenceNumber, out sequence))
			{
				return null;
			}
			return BirthId(prefix.Trim().ToUpperInvariant(), yearNumber, sequence);
		}
	}
}
