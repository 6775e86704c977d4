/*
 * Computes a horizontal offset for one row of text on a path, based on that row's length, the
 * other rows' lengths and an alignment ID. One instance maps each of the four ID constants to an
 * offset function, and Aliment looks up the function by ID and runs it on the row list and index.
 * Right and Center measure against the longest row, while Left and Even return 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalvaVan.Graphic.TextCore
{
    public class LineAlimentHolder
    {
        public const int LeftID = 0;
        public const int RightID = 1;
        public const int CenterID = 2;
        public const int EvenID = 3;

        /// <summary>
        /// Created on the first read of Instance, with no locking around that check.
        /// </summary>
        private static LineAlimentHolder instance;

        private Dictionary<int, Func<List<TextOnPathCommon.Row_Info>, int, double>> callback = new Dictionary<int, Func<List<TextOnPathCommon.Row_Info>, int, double>>();
        private Func<List<TextOnPathCommon.Row_Info>, int, double> Left = (list, index) =>
        {
            return 0;
        };
        private Func<List<TextOnPathCommon.Row_Info>, int, double> Right = (list, index) =>
        {
            double value = 0;
            // An empty list or an index past the end gives 0 rather than throwing.
            if (list.Count < 1 || list.Count <= index)
            {
                value = 0;
            }
            else
            {
                var lens = list.Select(x => x.length);
                if (lens != null &&
               lens.Count() != 0)
                {
                    double maxValue = lens.Max();
                    // With lengths 10 and 6, row 1 gets 10 - 6 = 4, so its end lines up with the
                    // longest row.
                    value = maxValue - list[index].length;
                }
            }
            return value;
        };
        private Func<List<TextOnPathCommon.Row_Info>, int, double> Center = (list, index) =>
        {
            double value = 0;
            if (list.Count < 1 || list.Count <= index)
            {
                value = 0;
            }
            else
            {
                var lens = list.Select(x => x.length);
                if (lens != null &&
               lens.Count() != 0)
                {
                    double maxValue = lens.Max();
                    // With lengths 10 and 6, row 1 gets 5 - 3 = 2, half the gap.
                    value = maxValue / 2 - list[index].length / 2;
                }
            }
            return value;

        };
        private Func<List<TextOnPathCommon.Row_Info>, int, double> Even = (list, index) =>
        {
            return 0;
        };

        private LineAlimentHolder()
        {
            callback.Add(LeftID, Left);
            callback.Add(RightID, Right);
            callback.Add(CenterID, Center);
            callback.Add(EvenID, Even);
        }

        public static LineAlimentHolder Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LineAlimentHolder();
                }
                return instance;
            }
        }

        public double Aliment(int state, List<TextOnPathCommon.Row_Info> list, int index)
        {
            // A state with no entry in the dictionary throws KeyNotFoundException.
            return callback[state](list, index);
        }
    }
}
