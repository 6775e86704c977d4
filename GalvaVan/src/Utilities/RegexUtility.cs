/*
 * Matches strings against a list. IsMatch returns true when any item compares equal to the given
 * string through CompareTo, without using a regular expression. MaxIncrement finds the largest
 * number in the regex matches and returns the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GalvaVan.Utilities
{
    public class RegexUtility
    {
        public static bool IsMatch(string regexstr, List<string> target)
        {
            foreach (var item in target)
            {
                if (regexstr.CompareTo(item) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static int MaxIncrement(string regexstr, List<string> target)
        {
            List<int> nums = new List<int>();
            foreach(string data in target)
            {
                Match match = new Regex(regexstr).Match(data);
                if (match.Success)
                {
                    // Only the first run of digits inside each match is parsed.
                    nums.Add(Int32.Parse(new Regex(@"\d+").Match(match.ToString()).ToString()));
                }
            }
            // For example, matches "Page3" and "Page7" give 8. When nothing matches, nums is empty
            // and Max throws InvalidOperationException.
            return nums.Max() + 1;
        }

    }
}
