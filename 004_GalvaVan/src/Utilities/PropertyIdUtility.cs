using System;
using System.Collections.Generic;
using System.Linq;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Makes property ids that no element of a list of used ids already holds.
    /// </summary>
    public static class PropertyIdUtility
    {
        /// <summary>
        /// Returns one more than the largest used id; an id and its negation count as the same id,
        /// so callers that store negated ids or apply Math.Abs never get a clash.
        /// </summary>
        /// <param name="usedIds">ids already in use</param>
        /// <returns>an unused id, 1 or more</returns>
        public static int MakeId(List<int> usedIds)
        {
            int max = usedIds.Count == 0 ? 0 : usedIds.Max(x => Math.Abs(x));
            return max + 1;
        }
    }
}
