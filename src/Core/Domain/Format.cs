/*
 * Extension methods that format a nullable double with a fixed number of decimals, returning an
 * empty string for null.
 */
namespace DORVIREN.MINDALookup.Core.Domain
{
	public static class Format
	{
		public static string FormatNoDecimalPlaces(this double? value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			// "f0" rounds to a whole number using the current culture's number format. For
			// example, "f2" turns 3.14159 into "3.14".
			return value.Value.ToString("f0");
		}

		public static string FormatOneDecimalPlace(this double? value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			return value.Value.ToString("f1");
		}

		public static string FormatTwoDecimalPlaces(this double? value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			return value.Value.ToString("f2");
		}
	}
}
