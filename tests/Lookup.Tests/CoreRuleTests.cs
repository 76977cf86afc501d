/*
 * Checks the rules that the stored data and tabs depend on by calling DomainHelper,
 * LookupDomainHelper, Treatment, the date extension methods and HealthViewModel directly, with no
 * host or database. Dates are built relative to a Today captured once, so the expected text holds
 * on any day the tests run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORVIREN.MINDALookup.Core.Domain;
using DORVIREN.MINDALookup.Core.Domain.Model;
using DORVIREN.MINDALookup.Core.ViewModels;
using DORVIREN.MINDALookup.Core.WebService.DTO;
using DORVIREN.MINDALookup.Shared;
using DORVIREN.MINDASuite.Core.Domain;
using Xunit;

namespace Lookup.Tests
{
	/// <summary>
	/// The rules the jobs rest on: birth ID text, SCC thresholds, treatment notes, date wording.
	/// </summary>
	public class CoreRuleTests
	{
		static readonly DateTime Today = DateTime.Today;

		[Fact]
		public void BirthIdTextIsTheSameFromStoredPartsAndFromTypedText ()
		{
			// Stored parts and typed text both give PREFIX-YY-SEQ. The year keeps its last two
			// digits, and typed text is trimmed, upper-cased and stripped of leading zeros, so "
			// jwpy ", "08" and "01234" also give JWPY-08-1234.
			Assert.Equal ("JWPY-08-1234", new BirthIdDTO { Prefix = "JWPY", Year = 2008, SequenceNumber = 1234 }.ToString ());
			Assert.Equal ("JWPY-08-1234", DomainHelper.BirthId (" jwpy ", "08", "01234"));
			Assert.Equal ("ABCD-74-5", new BirthIdDTO { Prefix = "ABCD", Year = 1974, SequenceNumber = 5 }.ToString ());
			// Any missing or blank part gives null rather than partial text.
			Assert.Null (DomainHelper.BirthId (null, 8, 1));
			Assert.Null (DomainHelper.BirthId ("JWPY", null, 1));
			Assert.Null (DomainHelper.BirthId ("JWPY", "8", ""));
			Assert.Null (DomainHelper.BirthId (" ", "8", "1"));
			// The full pattern rejects a three-letter prefix, and the prefix pattern rejects lower
			// case.
			Assert.True (DomainHelper.BirthIDRegex.IsMatch ("JWPY-05-7"));
			Assert.False (DomainHelper.BirthIDRegex.IsMatch ("JWP-05-7"));
			Assert.True (DomainHelper.BirthIDPrefixRegex.IsMatch ("JWPY"));
			Assert.False (DomainHelper.BirthIDPrefixRegex.IsMatch ("jwpy"));
		}

		[Theory]
		[InlineData (2, 0, "2 of 3")]
		[InlineData (3, 1, "2 of 3")]
		[InlineData (3, 2, "0 of 3")]
		[InlineData (5, 1, "0 of 3")]
		public void SccExceededCountsResultsSinceCalvingAgainstTheThresholdForTheAge (int age, int calvings, string expected)
		{
			// The cow calved 100 days ago. The 500 reading predates calving and never counts, as
			// the 0 of 3 rows show. The later readings are checked against a threshold that
			// depends on age and calvings: at age 3, one calving gives 2 of 3 but two give 0 of 3.
			var calved = Today.AddDays (-100);
			Func<int, int, SccResultDTO> scc = (days, count) => new SccResultDTO { TestDate = Today.AddDays (days), SomaticCellCount = count };
			var cow = new AnimalDTO {
				BirthDate = Today.AddDays (-365 * age - 10),
				Production = new ProductionDTO {
					SeasonToDateResults = new LactationDTO { ParturitionDate = calved },
					SccResults = new List<SccResultDTO> { scc (-120, 500), scc (-90, 130), scc (-60, 125), scc (-30, 100), scc (-10, 0) }
				},
				Reproduction = new ReproductionDTO { Calvings = Enumerable.Range (0, calvings).Select (i => new CalvingDTO { CalvingDate = calved.AddDays (-400 * i) }).ToList () }
			};
			Assert.Equal (expected, LookupDomainHelper.SCCExceeded (cow));
			cow.Production.SeasonToDateResults = null;
			// Without a season-to-date lactation there is no calving date to count from, so the
			// text is empty.
			Assert.Equal (string.Empty, LookupDomainHelper.SCCExceeded (cow));
		}

		[Fact]
		public void TreatmentNotesAndWithholding ()
		{
			// A return-to-vat date outranks milk withholding, so a date of today gives "Back in
			// vat today".
			Assert.Equal ("Back in vat today", new Treatment { ReturnToVatDate = Today, MilkWithholding = "7 days" }.Note);
			Assert.Equal ("Back in vat 3 days' time", new Treatment { ReturnToVatDate = Today.AddDays (3) }.Note);
			Assert.Equal ("Milk Withheld 7 days", new Treatment { MilkWithholding = "7 days" }.Note);
			// Meat withholding counts from the last treatment: 10 days minus 7 elapsed leaves 3.
			// After 11 days nothing is left and the label is empty.
			Assert.Equal ("Meat withheld 3 days", new Treatment { MeatWithholding = "10 days", LastTreatmentDate = Today.AddDays (-7) }.MeatWithholdingLabel);
			Assert.Equal (string.Empty, new Treatment { MeatWithholding = "10 days", LastTreatmentDate = Today.AddDays (-11) }.MeatWithholdingLabel);
			Assert.Equal ("LF, RR", new Treatment { IsLFAffected = true, IsRRAffected = true }.QuartersAffected);
			// The dose reads as doses x amount unit, with the unit in lower case.
			Assert.Equal ("2 x 5 ml", new Treatment { GivenDoses = 2, DoseAmount = 5, DoseUnitOfMeasure = "ML" }.DoseDescription);
			var plan = new Treatment { IsHealthPlan = true, CompletedDate = Today.AddDays (-1), LastTreatmentDate = Today.AddDays (-3) };
			// For a health plan, the event date is the last treatment date, not the completion
			// date.
			Assert.Equal (Today.AddDays (-3), plan.EventDate);
		}

		[Fact]
		public void DatesAreWordedAsDifferencesAndDays ()
		{
			// Differences up to a month read as days, and one day takes the singular. Ninety days
			// back reads as 3 months and 800 days back as 2 years.
			Assert.Equal ("21 days ago", Today.AddDays (-21).GetDifferenceString ());
			Assert.Equal ("1 day's time", Today.AddDays (1).GetDifferenceString ());
			Assert.Equal ("3 days' time", Today.AddDays (3).GetDifferenceString ());
			Assert.Equal ("3 months ago", Today.AddDays (-90).GetDifferenceString ());
			Assert.Equal ("2 years ago", Today.AddDays (-800).GetDifferenceString ());
			// This overload sets the reference day and the words used for past and future.
			Assert.Equal ("30 days earlier", Today.AddDays (-30).GetDifferenceString (Today, "earlier", "time", true));
			// 11 and 13 take th, while 1 and 21 take st.
			Assert.Equal (new[] { "st", "nd", "rd", "th", "th", "st" }, new[] { 1, 2, 3, 11, 13, 21 }.Select (day => day.GetDaySuffix ()));

			var health = new HealthViewModel ();
			// DateDisplay words today and yesterday, and otherwise gives the day with its suffix,
			// the month name and the year.
			Assert.Equal ("Today", health.DateDisplay (DateTime.Now));
			Assert.Equal ("Yesterday", health.DateDisplay (DateTime.Now.AddDays (-1)));
			Assert.Equal ("3rd March 2014", health.DateDisplay (new DateTime (2014, 3, 3)));
			// Now is in the current season; the same moment a year earlier is not.
			Assert.True (DateTime.UtcNow.IsCurrentSeason ());
			Assert.False (DateTime.UtcNow.AddYears (-1).IsCurrentSeason ());
		}
	}
}
