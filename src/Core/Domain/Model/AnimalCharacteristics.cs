/*
 * Per-animal breeding and production worth, pedigree and pregnancy details, stored in SQLite as
 * one row per AnimalKey.
 */
using System;
using SQLite;

namespace DORVIREN.MINDALookup.Core.Domain.Model
{
	public class AnimalCharacteristics
	{
		[PrimaryKey]
		public int AnimalKey { get; set; }
		public decimal ProductionWorthValue { get; set; }
		public decimal ProductionWorthReliability { get; set; }
		public decimal BreedingWorthValue { get; set; }
		public decimal BreedingWorthReliability { get; set; }
		public string BreedMakeUp { get; set; }
		public string SireName { get; set; }
		public int? SireBullCode { get; set; }
		public string SireBirthId { get; set; }
		public string DamName { get; set; }
		public int? DamManagementNumber { get; set; }
		public string DamBirthId { get; set; }
		public bool IsDNAProfiled { get; set; }
		public DateTime? ExpectedCalvingDate { get; set; }
		public string PregnancyDiagnosisStatus { get; set; }
		public DateTime? PregnancyDiagnosisDate { get; set; }

		[Ignore]
		public bool HasSire
		{
			// True when any one of the three sire identifiers is present. The name is tested with
			// IsNullOrWhiteSpace but the birth id only with IsNullOrEmpty, so a birth id made only
			// of spaces still counts.
			get { return !string.IsNullOrWhiteSpace(SireName) || SireBullCode != null || !string.IsNullOrEmpty(SireBirthId); }
		}

		[Ignore]
		public bool HasDam
		{
			// Uses the same rule as HasSire, applied to the dam fields.
			get { return !string.IsNullOrWhiteSpace(DamName) || DamManagementNumber != null || !string.IsNullOrEmpty(DamBirthId); }
		}


	}
}
