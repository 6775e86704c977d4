using System;
using System.Collections.Generic;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Makes property ids that no element of a list of used ids already holds.
    /// </summary>
    public static class PropertyIdUtility
    {
        private static readonly Random _random = new Random();

        /// <summary>
        /// Draws random positive ids until one is not used. An id and its negation count as the
        /// same id, so callers that store negated ids or apply Math.Abs never get a clash. The ids
        /// are random, not the next free number, because callers that check against only some
        /// stores (the data pool, not the unsaved shapes) must still not hand out one id twice.
        /// </summary>
        /// <param name="usedIds">ids already in use</param>
        /// <returns>an unused id, 1 or more</returns>
        public static int MakeId(List<int> usedIds)
        {
            HashSet<int> used = new HashSet<int>();
            foreach (int id in usedIds)
            {
                used.Add(id);
                used.Add(-id);
            }

            while (true)
            {
                int id;
                lock (_random)
                {
                    id = _random.Next(1, int.MaxValue);
                }
                if (!used.Contains(id))
                {
                    return id;
                }
            }
        }
    }
}
