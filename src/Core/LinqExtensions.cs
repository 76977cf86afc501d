/*
 * Lazily yields the items of original that are absent from current, keeping their order and
 * duplicates; current is searched again for each item.
 */
using System.Collections.Generic;
using System.Linq;

namespace DORVIREN.MINDALookup.Core
{
    public static class LinqExtensions
    {
        public static IEnumerable<T> ButNot<T>(this IEnumerable<T> original, IEnumerable<T> current)
        {
            foreach (var hold in original)
            {
                if (!current.Contains(hold))
                    yield return hold;
            }
        }
    }
}
