/*
 * Measures how long one path figure is; the figure is flattened into straight pieces and the
 * distances between their successive points are added up.
 */
using System.Windows;
using System.Windows.Media;

namespace GalvaVan.Graphic.TextCore
{
    /// <summary>
    /// パスの長さを求める
    /// </summary>
    public class TextOnPathBase
    {
        /// <summary>
        /// The length of the figure, curves included, measured on its flattened polyline. A
        /// closed figure also counts the line back to its start.
        /// </summary>
        public static double GetPathFigureLength(PathFigure pathFigure)
        {
            if (null == pathFigure)
                return 0;
            // Flattening a copy leaves the caller's figure out of the new geometry, and turns arcs
            // and Béziers into line and polyline segments.
            var flattened = new PathGeometry(new PathFigure[] { pathFigure.Clone() }).GetFlattenedPathGeometry();
            double length = 0;
            foreach (var figure in flattened.Figures)
            {
                Point previous = figure.StartPoint;
                // Only line and polyline segments are counted; previous carries the last point
                // reached, so each piece is measured from where the one before ended.
                foreach (var segment in figure.Segments)
                {
                    if (segment is PolyLineSegment)
                    {
                        foreach (var point in (segment as PolyLineSegment).Points)
                        {
                            length += (point - previous).Length;
                            previous = point;
                        }
                    }
                    else if (segment is LineSegment)
                    {
                        length += ((segment as LineSegment).Point - previous).Length;
                        previous = (segment as LineSegment).Point;
                    }
                }
                // For example, a closed square of side 10 drawn with three lines gives 30 from its
                // segments plus 10 back to the start, so 40.
                if (figure.IsClosed)
                    length += (figure.StartPoint - previous).Length;
            }
            return length;
        }
    }
}
