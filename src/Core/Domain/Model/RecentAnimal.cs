/*
 * Stores one timestamped row per AnimalKey, and once the unstored Animal is attached it builds a
 * display name from that animal.
 */
using System;
using SQLite;

namespace DORVIREN.MINDALookup.Core.Domain.Model
{
    public class RecentAnimal
    {
        #region DB Persisted fields

        [PrimaryKey]
        public int AnimalKey { get; set; }
        public DateTime Timestamp { get; set; }

        #endregion DB Persisted fields

        [Ignore]
        public Animal Animal { get; set; }

        [Ignore]
        public string Name
        {
            get
            {
                // Animal must be set first or this throws; a ManagementNumber of 42 gives "42, "
                // followed by BirthId, and no number gives BirthId alone.
                return string.Format("{0}{1}",
                    Animal.ManagementNumber.HasValue ? Animal.ManagementNumber+", " : string.Empty,
                    Animal.BirthId);
            }
        }
    }
}
