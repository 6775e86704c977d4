using System;
using System.Windows;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Moves a position to the nearest grid point; the grid starts at (0,0) and its spacing is the
    /// size given (the preference's GridSpacing).
    /// </summary>
    public class SnapStyle : CurrentStyle
    {
        private static readonly SnapStyle _instance = new SnapStyle();

        private SnapStyle()
        {
        }

        public static SnapStyle Instance
        {
            get { return _instance; }
        }

        public Point GetPosition(Point pnt, Size size)
        {
            return new Point(Math.Round(pnt.X / size.Width) * size.Width,
                             Math.Round(pnt.Y / size.Height) * size.Height);
        }
    }

    /// <summary>
    /// Leaves a position as it is.
    /// </summary>
    public class NormalStyle : CurrentStyle
    {
        private static readonly NormalStyle _instance = new NormalStyle();

        private NormalStyle()
        {
        }

        public static NormalStyle Instance
        {
            get { return _instance; }
        }

        public Point GetPosition(Point pnt, Size size)
        {
            return pnt;
        }
    }
}
