/*
 * Turns a curve element's child nodes into a flat point list for cubic Bézier drawing, scaling
 * every anchor and control handle by per-axis coefficients. CreatePathPoint takes each node's
 * top-left as the anchor through Coefficient. OffsetPoint then adds that node's Front or Back
 * handle offsets, scaled the same way, to the anchor.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.Utilities
{
    public class PointUtility
    {
        public static PointCollection CreatePathPoint(XElement curves, double coefficientX, double coefficientY, ref Point bottomright)
        {
            // A zero coefficient is treated as 1, so the points are not collapsed onto an axis.
            if (coefficientX == 0)
            {
                coefficientX = 1;
            }

            if (coefficientY == 0)
            {
                coefficientY = 1;
            }
            string isClosed = curves.Attribute("IsClosed").Value;
            bool isClose = isClosed == "true" ? true : false;

            PointCollection dummy = new PointCollection();

            int index = 0;

            var xmls = curves.Elements();
            foreach (var xml in xmls)
            {
                Point point = Coefficient(XElementUtility.GetXElementTopLeft(xml), coefficientX, coefficientY);

                // The output order is the first anchor and its back handle, then front handle,
                // anchor and back handle for each middle node, then front handle and anchor for
                // the last node. This gives a start point followed by groups of three. With a
                // single child only this branch runs, and bottomright is left as passed in.
                if (index == 0)
                {
                    dummy.Add(point);
                    dummy.Add(OffsetPoint(point, xml, "BackX", "BackY", coefficientX, coefficientY));
                }
                else
                {
                    if (index == xmls.Count() -1)
                    {
                        dummy.Add(OffsetPoint(point, xml, "FrontX", "FrontY", coefficientX, coefficientY));
                        dummy.Add(point);
                        bottomright = point;
                        break;

                    }
                    dummy.Add(OffsetPoint(point, xml, "FrontX", "FrontY", coefficientX, coefficientY));
                    dummy.Add(point);
                    dummy.Add(OffsetPoint(point, xml, "BackX", "BackY", coefficientX, coefficientY));
                }
                index += 1;
            }

            return dummy;
        }

        public static Point OffsetPoint(Point source, XElement xml, string tagX, string tagY, double coefficientX, double coefficientY)
        {
            double x = XElementUtility.XParserDouble(xml, tagX);
            double y = XElementUtility.XParserDouble(xml, tagY);

            return new Point(source.X + x * coefficientX, source.Y + y * coefficientY);
        }

        public static Point Coefficient(Point source, double coefficientX, double coefficientY)
        {
            return new Point(source.X * coefficientX, source.Y * coefficientY);
        }
    }
}
