using System.Collections.Generic;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// This is a helper that replaces the specified property value with a new propety value.
    /// </summary>
    public class SwapUtility
    {
        /// <summary>
        /// Perform a replacement for a list.
        /// </summary>
        /// <typeparam name="T">Property element type</typeparam>
        /// <param name="target">A list of contrast targets</param>
        /// <param name="dictionary">Dictionary of properties to be replaced</param>
        public static List<T> List<T>(List<T> target, Dictionary<T, T> dictionary)
        {
            // Maps every item through the dictionary, keeping order; a key that is missing throws
            // KeyNotFoundException.
            var list = new List<T>();
            foreach (var item in target)
            {
                list.Add(dictionary[item]);
            }
            return list;
        }
    }
}
