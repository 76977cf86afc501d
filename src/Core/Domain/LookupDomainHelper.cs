/*
 * Counts how many somatic cell count results this season reach an age-dependent threshold,
 * returning text such as "2 of 3".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDALookup.Core.WebService.DTO;

namespace DORVIREN.MINDALookup.Core.Domain
{
	public static class LookupDomainHelper
	{
		public static string SCCExceeded(AnimalDTO animal)
		{
			// Any missing link, including the parturition date, yields an empty string instead of
			// throwing.
			if (animal == null || 
				animal.Production == null || 
				animal.Production.SccResults == null ||
				animal.Production.SeasonToDateResults == null ||
				animal.Production.SeasonToDateResults.ParturitionDate == null) return string.Empty;

			// Keeps only positive counts tested on or after parturition. This deferred query is
			// evaluated again by each Any and Count below.
			var validSCCResults = animal.Production.SccResults.Where(result => result.SomaticCellCount > 0 &&
											 												   result.TestDate >= animal.Production.SeasonToDateResults.ParturitionDate);
			
			int threshold = 150;
			// Age is whole 365-day years, truncated, so 1000 days gives 2.
			int age = (int)((DateTime.Today - animal.BirthDate).TotalDays / 365d);
			
			if (age <= 2)
			{
				threshold = 120;	
			}
			else if (age == 3)
			{
				// At age 3, the threshold drops to 120 only when there is exactly one calving and
				// it was less than 1034 days ago.
				var calvingDates = animal.Reproduction != null && animal.Reproduction.Calvings.Any()
                                   ? animal.Reproduction.Calvings.Select(c => c.CalvingDate).OrderBy(d => d).ToList()
                                   : new List<DateTime>();
            	if (calvingDates.Count() == 1)
				{
					if ((DateTime.Today - calvingDates.First()).Days < 1034)
					{
						threshold = 120;
					}
				}
			}

			if (!validSCCResults.Any()) return string.Empty;
			// For example, with counts 200, 100 and 130 and a threshold of 120, the result is "2
			// of 3".
			return string.Format("{0} of {1}", validSCCResults.Count(t => t.SomaticCellCount >= threshold), validSCCResults.Count());
			
		}
	}
}
