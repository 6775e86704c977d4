using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Clipper2Lib;
using FillRule = Clipper2Lib.FillRule;

namespace GraphicProcessorClr
{
    /// <summary>
    /// Offsets the outline of a shape by a distance in millimetres.
    /// </summary>
    public class COffsetShapeAdapter
    {
        /// <summary>
        /// Curves are flattened to within this distance before offsetting.
        /// </summary>
        private const double FlattenTolerance = 0.01;

        /// <summary>
        /// Largest distance between the offset polygon and the Béziers fitted to it.
        /// </summary>
        private const double FitTolerance = 0.05;

        /// <summary>
        /// Keeps corners sharper than this turn (degrees) between polygon edges.
        /// </summary>
        private const double CornerAngle = 45.0;

        /// <summary>
        /// Decimal places Clipper keeps (0.001 mm).
        /// </summary>
        private const int Precision = 3;

        /// <summary>
        /// Closed figures are merged (even-odd, so holes stay holes) and grown by offset, or shrunk
        /// when it is negative, with round joins. Open figures are outlined at the offset distance
        /// with round ends when growing; shrinking leaves nothing of them. Each resulting outline
        /// comes back as a closed figure of PolyBezierSegments. Returns false when nothing is left.
        /// </summary>
        public bool OffsetShape(ref PathFigureCollection baseFigures, double offset, ref PathFigureCollection result)
        {
            PathsD closedPaths = new PathsD();
            PathsD openPaths = new PathsD();
            PathGeometry geometry = new PathGeometry();
            foreach (PathFigure figure in baseFigures)
            {
                geometry.Figures.Add(figure.Clone());
            }
            PathGeometry flattened = geometry.GetFlattenedPathGeometry(FlattenTolerance, ToleranceType.Absolute);
            foreach (PathFigure figure in flattened.Figures)
            {
                PathD path = new PathD();
                path.Add(new PointD(figure.StartPoint.X, figure.StartPoint.Y));
                foreach (PathSegment segment in figure.Segments)
                {
                    if (segment is LineSegment)
                    {
                        Point p = ((LineSegment)segment).Point;
                        path.Add(new PointD(p.X, p.Y));
                    }
                    else if (segment is PolyLineSegment)
                    {
                        foreach (Point p in ((PolyLineSegment)segment).Points)
                        {
                            path.Add(new PointD(p.X, p.Y));
                        }
                    }
                }
                if (path.Count < 2) continue;
                if (figure.IsClosed) closedPaths.Add(path);
                else openPaths.Add(path);
            }

            PathsD offsetPaths = new PathsD();
            if (closedPaths.Count > 0)
            {
                PathsD merged = Clipper.Union(closedPaths, null, FillRule.EvenOdd, Precision);
                offsetPaths.AddRange(Clipper.InflatePaths(merged, offset, JoinType.Round, EndType.Polygon, 2.0, Precision));
            }
            if (openPaths.Count > 0 && offset > 0)
            {
                offsetPaths.AddRange(Clipper.InflatePaths(openPaths, offset, JoinType.Round, EndType.Round, 2.0, Precision));
            }
            if (offsetPaths.Count <= 0) return false;

            PathsD outlines = Clipper.Union(offsetPaths, null, FillRule.NonZero, Precision);
            foreach (PathD outline in outlines)
            {
                List<Point> points = new List<Point>();
                foreach (PointD p in outline)
                {
                    points.Add(new Point(p.x, p.y));
                }
                PathFigure fitted = CurveFitter.FitFigure(points, FitTolerance, CornerAngle, true);
                if (fitted != null)
                {
                    result.Add(fitted);
                }
            }
            return result.Count > 0;
        }
    }
}
