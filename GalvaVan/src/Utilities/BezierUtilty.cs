/*
 * Static helpers for editing a Bezier path. They build XML anchor-point elements with mirrored
 * handle offsets, search a WPF visual tree, parse and measure points, and test whether pointer
 * movement stays under the system drag threshold. They also add and subtract points, derive handle
 * offsets and midpoints, and evaluate a cubic curve. The methods do not call each other, except
 * that the target-point builder extends a plain anchor element, and they share only the two
 * threshold fields.
 */
namespace GalvaVan.Utilities
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml.Linq;
    using System.Windows.Ink;
  
    public static class BezierUtilty
    {
        /// <summary>
        /// Read once when the class is initialized, so later changes to the system setting are not
        /// picked up.
        /// </summary>
        static double _horizon = SystemParameters.MinimumHorizontalDragDistance;

        static double _vertical = SystemParameters.MinimumVerticalDragDistance;
        public static XElement CreateNewXElement(Point p, double curveFlag)
        {
            // The front handle is the negation of the back handle, so both sit on one diagonal
            // through the anchor; curveFlag 10 gives front (-10,-10) and back (10,10).
            return new XElement("AnchorPoints",
                         new XAttribute("IsRelate", true),
                         new XAttribute("Left", p.X),
                         new XAttribute("Top", p.Y),
                        new XAttribute("FrontX", -curveFlag),
                        new XAttribute("FrontY", -curveFlag),
                        new XAttribute("BackX", curveFlag),
                        new XAttribute("BackY", curveFlag)
                );
        }
        public static XElement CreateTargetPointXElement(Point p, int curveFlag, int index, double near)
        {
            XElement normalTargetPoint = CreateNewXElement(p, curveFlag);
            // The TargetPoint element is nested inside the anchor element rather than added beside
            // it.
            normalTargetPoint.Add(new XElement("TargetPoint",
                      new XAttribute("Index", index),
                      new XAttribute("NearPoint", near)
                 ));
            return normalTargetPoint;
        }
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first search: each child is tested before its descendants, and the first match
            // wins.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childItem = FindVisualChild<T>(child);
                    if (childItem != null)
                    {
                        return childItem;
                    }
                }
            }
            return null;
        }

        public static Point ConvertPoint(string x, string y)
        {
            // double.Parse uses the current culture and throws on null or malformed text.
            return new Point(double.Parse(x), double.Parse(y));
        }
        public static double Distance(Point p1, Point p2)
        {
            double deltaX = p1.X - p2.X;
            double deltaY = p1.Y - p2.Y;
            return Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        }

        public static bool MouseMoveFlag(Point beforeP, Point currentP)
        {
            // True means the move stayed strictly under both thresholds, so it does not count as a
            // drag.
            return Math.Abs(beforeP.X - currentP.X) < _horizon
                && Math.Abs(beforeP.Y - currentP.Y) < _vertical;
        }
        public static Point OffsetP(Point bP, Point cP)
        {
            Point p = new Point();
            p.X = bP.X + cP.X;
            p.Y = bP.Y + cP.Y;
            return p;
        }
        public static Point ReOffsetP(Point bp, Point cP)
        {
            Point p = new Point();
            p.X = bp.X - cP.X;
            p.Y = bp.Y - cP.Y;
            return p;
        }
        public static Point HandleP(Point p1, Point p2)
        {
            // One sixth of the difference p1 minus p2; for (12,6) and (0,0) it gives (2,1).
            return new Point((p1.X - p2.X) / 6d, (p1.Y - p2.Y) / 6d);
        }
        public static Point CenterP(Point p1, Point p2)
        {
            // Midpoint of the two points; for (0,0) and (4,2) it gives (2,1).
            return new Point(p1.X + (p2.X - p1.X) / 2d, p1.Y + (p2.Y - p1.Y) / 2d);
        }

        public static Point BezierCalc(Point p0, Point p1, Point p2, Point p3, double d)
        {

            // De Casteljau evaluation at parameter d: three interpolations, then two, then one.
            // d=0 returns p0 and d=1 returns p3, while values outside 0 to 1 extrapolate.
            Point a = new Point { X = p0.X + (p1.X - p0.X) * d, Y = p0.Y + (p1.Y - p0.Y) * d };
            Point b = new Point { X = p1.X + (p2.X - p1.X) * d, Y = p1.Y + (p2.Y - p1.Y) * d };
            Point c = new Point { X = p2.X + (p3.X - p2.X) * d, Y = p2.Y + (p3.Y - p2.Y) * d };
            Point e = new Point { X = a.X + (b.X - a.X) * d, Y = a.Y + (b.Y - a.Y) * d };
            Point f = new Point { X = b.X + (c.X - b.X) * d, Y = b.Y + (c.Y - b.Y) * d };
            return new Point { X = e.X + (f.X - e.X) * d, Y = e.Y + (f.Y - e.Y) * d };
        }
    }

}
