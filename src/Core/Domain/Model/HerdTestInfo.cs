/*
 * Holds one SQLite row of herd-test figures per animal, in three parallel groups: the latest test,
 * the previous test and the season to date. Each group has its own Has flag beside nullable
 * measurements, so a group can be marked present while single figures stay null. Boolean IsDerived
 * flags sit alongside the volume, fat, protein and solids figures. No code here links a flag to
 * its values, so whoever fills the row must keep them consistent.
 */
using System;
using SQLite;

namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    public class HerdTestInfo
    {
        /// <summary>
        /// As the primary key, AnimalKey allows at most one row per animal, so all three groups
        /// share that single row.
        /// </summary>
        [PrimaryKey]
        public int AnimalKey { get; set; }

        #region Latest herd test

        /// <summary>
        /// Check this flag rather than inferring presence from non-null values; the class does not
        /// enforce any link between them.
        /// </summary>
        public bool HasLatestHerdTest { get; set; }
        public DateTime? LatestHerdTestDate { get; set; }
        public int? LatestSomaticCellCount { get; set; }
        public double? LatestAMVolume { get; set; }
        public double? LatestPMVolume { get; set; }
        public double? LatestFatKg { get; set; }
        public double? LatestFatPercentage { get; set; }
        public double? LatestProteinKg { get; set; }
        public double? LatestProteinPercentage { get; set; }
        public double? LatestSolidsKg { get; set; }

        /// <summary>
        /// Unset IsDerived flags default to false, so a row that never assigns them reads every
        /// figure as not derived.
        /// </summary>
        public bool LatestAMVolumeIsDerived { get; set; }

        public bool LatestPMVolumeIsDerived { get; set; }

        public bool LatestFatIsDerived { get; set; }
        public bool LatestProteinIsDerived { get; set; }
        public bool LatestSolidsIsDerived { get; set; }

        #endregion Latest herd test

        #region Previous herd test

        /// <summary>
        /// Mirrors the latest-test group field for field, so a change to one group usually needs
        /// the same change here.
        /// </summary>
        public bool HasPreviousHerdTest { get; set; }
        public DateTime? PreviousHerdTestDate { get; set; }
        public int? PreviousSomaticCellCount { get; set; }
        public double? PreviousAMVolume { get; set; }
        public double? PreviousPMVolume { get; set; }
        public double? PreviousFatKg { get; set; }
        public double? PreviousFatPercentage { get; set; }
        public double? PreviousProteinKg { get; set; }
        public double? PreviousProteinPercentage { get; set; }
        public double? PreviousSolidsKg { get; set; }

        public bool PreviousAMVolumeIsDerived { get; set; }

        public bool PreviousPMVolumeIsDerived { get; set; }

        public bool PreviousFatIsDerived { get; set; }
        public bool PreviousProteinIsDerived { get; set; }
        public bool PreviousSolidsIsDerived { get; set; }

        #endregion Previous herd test

        #region Season to date

        public bool HasSeasonToDate { get; set; }

        public int? SeasonToDateDaysInMilk { get; set; }
        /// <summary>
        /// Unlike the other figures this is stored as text, not as a number or flag, so callers
        /// read it as a string.
        /// </summary>
        public string SeasonToDateSomaticCellCountExceeded { get; set; }
        public double? SeasonToDateVolume { get; set; }
        public double? SeasonToDateFatKg { get; set; }

        public double? SeasonToDateFatPercentage { get; set; }
        public double? SeasonToDateProteinKg { get; set; }

        public double? SeasonToDateProteinPercentage { get; set; }
        public double? SeasonToDateSolidsKg { get; set; }
        public bool SeasonToDateVolumeIsDerived { get; set; }
        public bool SeasonToDateFatIsDerived { get; set; }
        public bool SeasonToDateProteinIsDerived { get; set; }
        /// <summary>
        /// This name ends in SolidsKgIsDerived while the other groups use SolidsIsDerived; SQLite
        /// column names follow property names, so renaming changes the stored column.
        /// </summary>
        public bool SeasonToDateSolidsKgIsDerived { get; set; }

        #endregion Season to date

        /// <summary>
        /// Stands outside the three groups as a single nullable date with no Has flag of its own.
        /// </summary>
        public DateTime? DryOffDate { get; set; }

    }
}
