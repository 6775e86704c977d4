using System;
using System.Collections.Generic;
using System.Linq;

namespace GalvaVan.Graphic.TextCore
{
    /// <summary>
    /// Gives how far along the path (as a fraction of its length) the running position moves
    /// before a character's centre. Half the character's width is taken here and the other half
    /// by LineAlimentLateProgressHolder, so the character sits in the middle of its advance.
    /// CharCount is the character's position in its row and must be set before each call.
    /// </summary>
    public class LineAlimentEarlyProgressHolder : Dictionary<int, Func<List<TextOnPathCommon.Row_Info>, int, double, double, double>>
    {
        public static int CharCount = 0;

        private static LineAlimentEarlyProgressHolder instance;

        private LineAlimentEarlyProgressHolder()
        {
            Func<List<TextOnPathCommon.Row_Info>, int, double, double, double> half = (list, row, width, pathLength) =>
            {
                return width / 2 / pathLength;
            };
            Add(LineAlimentHolder.LeftID, half);
            Add(LineAlimentHolder.RightID, half);
            Add(LineAlimentHolder.CenterID, half);
            // Even spreads the row to the longest row's length: every character but the row's
            // first takes half a gap before it.
            Add(LineAlimentHolder.EvenID, (list, row, width, pathLength) =>
            {
                var value = width / 2 / pathLength;
                if (0 < CharCount)
                    value += LineAlimentProgress.EvenGap(list, row) / 2 / pathLength;
                return value;
            });
        }

        public static LineAlimentEarlyProgressHolder Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LineAlimentEarlyProgressHolder();
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// Gives how far along the path the running position moves after a character's centre, the
    /// second half of its advance. CharCount is the character's position in its row and must be
    /// set before each call.
    /// </summary>
    public class LineAlimentLateProgressHolder : Dictionary<int, Func<List<TextOnPathCommon.Row_Info>, int, double, double, double>>
    {
        public static int CharCount = 0;

        private static LineAlimentLateProgressHolder instance;

        private LineAlimentLateProgressHolder()
        {
            Func<List<TextOnPathCommon.Row_Info>, int, double, double, double> half = (list, row, width, pathLength) =>
            {
                return width / 2 / pathLength;
            };
            Add(LineAlimentHolder.LeftID, half);
            Add(LineAlimentHolder.RightID, half);
            Add(LineAlimentHolder.CenterID, half);
            // Every character but the row's last takes half a gap after it, so two neighbours
            // are one whole gap apart.
            Add(LineAlimentHolder.EvenID, (list, row, width, pathLength) =>
            {
                var value = width / 2 / pathLength;
                if (row < list.Count && CharCount < list[row].textcount - 1)
                    value += LineAlimentProgress.EvenGap(list, row) / 2 / pathLength;
                return value;
            });
        }

        public static LineAlimentLateProgressHolder Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LineAlimentLateProgressHolder();
                }
                return instance;
            }
        }
    }

    internal static class LineAlimentProgress
    {
        /// <summary>
        /// The gap put between two characters of a row so that it reaches the longest row's
        /// length, e.g. a 3-character row 80 long beside a 120 long row gives (120 - 80) / 2 = 20.
        /// A row of one character, or a row index past the end, gets no gap.
        /// </summary>
        internal static double EvenGap(List<TextOnPathCommon.Row_Info> list, int row)
        {
            if (list.Count <= row || list[row].textcount < 2)
                return 0;
            double maxValue = list.Select(x => x.length).Max();
            return (maxValue - list[row].length) / (list[row].textcount - 1);
        }
    }
}
