/*
 * Date helpers for Unix timestamps, the current season, relative "ago" text, day suffixes and a
 * friendly date.
 */
using System;

namespace DORVIREN.MINDALookup.Shared
{
	public static class DateTimeExtensions
	{
		private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		
		public static long ToUnixTimeStamp(this DateTime datetime)
		{
			// returns the number of seconds since Jan 1, 1970
			return (long)(datetime.ToUniversalTime() - epoch).TotalSeconds;
		}
		
		public static DateTime UnixTimeStampToDateTime(this long unixTimeStamp)
		{
			// Unix timestamp is seconds past epoch
			return epoch.AddSeconds(unixTimeStamp);
		}

		public static DateTime UnixTimeStampToLocalTime(this long unixTimeStamp)
		{
			// Returns the same UTC value as UnixTimeStampToDateTime.
			return UnixTimeStampToDateTime(unixTimeStamp);
		}
		
		public static bool IsCurrentSeason(this DateTime date)
		{
			// The season starts on 1 June. In a month before June, it started in the previous
			// year.
			var now = DateTime.UtcNow.Date;
			var year = now.Year;
			if (now.Month < 6)
			{
				year -= 1;
			}
			var startDate = new DateTime(year, 6, 1, 0, 0, 0, DateTimeKind.Utc);
			return startDate <= date;
		}

		public static string GetDifferenceString(this DateTime date)
		{
			return GetDifferenceString(date, DateTime.Today);
		}

		public static string GetDifferenceString(this DateTime date, DateTime referenceDate)
		{
			return GetDifferenceString(date, referenceDate, "ago", "time", true);
		}

		public static string GetDifferenceString(this DateTime date, DateTime referenceDate, string pastString, string futureString, bool plural = true)
		{
			var span = referenceDate - date;
			int number;
			var unit = "day";

			// A zero-day gap is raised to 1, so the number is never 0.
			var days = Math.Abs(span.Days);
			if (days == 0)
				days = 1;

			// Under 62 days the result counts days. Under 500 days it counts months of 30 days, so
			// 90 days gives 3 months. From 500 days it counts years of 365 days, so 730 days gives
			// 2 years.
			if (days < 62)
			{
				number = days;
				unit = "day";
			}
			else if (days < 500)
			{
				number = days / 30;
				unit = "month";
			}
			else
			{
			    number = days / 365;
				unit = "year";
			}

			// A past date takes pastString and is pluralised with "s" only above 1, for example "3
			// months ago". Any other date takes futureString with "'s" or "s'", for example "1
			// day's time".
			var postFix = referenceDate > date ? pastString : futureString;
			if (plural)
			{
				if (referenceDate > date)
				{
					if (number > 1)
					{
						unit += "s";
					}
				}
				else
				{
					unit += number > 1 ? "s'" : "'s";
				}
			}

			return string.Format("{0} {1}{2}{3}", number, unit, string.IsNullOrWhiteSpace(postFix) ? string.Empty : " ", postFix);
		}
		/// <summary>
		/// Days 11, 12 and 13 fall to the default and get "th".
		/// </summary>
		public static string GetDaySuffix(this int day)
		{
			switch (day)
			{
				case 1:
				case 21:
				case 31:
					return "st";
				case 2:
				case 22:
					return "nd";
				case 3:
				case 23:
					return "rd";
				default:
					return "th"; 
			}
		}

		public static string GetDateTheWayEliLikesIt(this DateTime dateTime)
		{
			if (dateTime.Date == DateTime.Now.Date)
			{
				return "Today";
			}

			if (dateTime.Date == DateTime.Now.Date.AddDays(-1))
			{
				return "Yesterday";
			}

			// A zero-padded day such as 05 gets its suffix and then loses the leading zero, giving
			// "5th".
			var result = string.Format("{0:dd}{1} {0:MMMM yyyy}", dateTime.Date, GetDaySuffix(dateTime.Day));

			if (result.StartsWith("0"))
			{
				result = result.Substring(1, result.Length - 1);
			}

			return result;
		}
	}
}
