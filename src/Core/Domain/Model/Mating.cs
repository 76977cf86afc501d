using System;
using DORVIREN.MINDASuite.Core.Utilities;
using SQLite;

namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    /// <summary>
    /// Has no primary key, so one animal can have several matings.
    /// </summary>
    public class Mating
    {
        #region DB persisted fields

        public int AnimalKey { get; set; }
        public DateTime? MatingDate { get; set; }
        public DateTime? PreMatingHeatDate { get; set; }
        public string BullName { get; set; }
        public int? BullAnimalKey { get; set; }

        #endregion

        /// <summary>
        /// Get a date assigned to the mating based on the various dates of mating presence
        /// </summary>
        [Ignore]
        public DateTime OrderingDate
        {
            get
            {
                 // Takes the later of the two dates; MinValue when both are null, so undated
                 // matings sort first in ascending order.
                 return Util.NullableDateTimeMax(MatingDate, PreMatingHeatDate) ?? DateTime.MinValue;
            }
        }
    }
}
