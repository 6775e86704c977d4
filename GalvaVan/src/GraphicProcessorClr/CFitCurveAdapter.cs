using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace GraphicProcessorClr
{
    /// <summary>
    /// Turns freehand samples into cubic Bézier figures.
    /// </summary>
    public class CFitCurveAdapter
    {
        /// <summary>
        /// Largest distance, in document units, between a sample and the fitted curve.
        /// </summary>
        private const double FitTolerance = 0.5;

        /// <summary>
        /// Each input figure (its start point and the points of its line segments) becomes one
        /// output figure: the same start point, IsClosed kept, and one PolyBezierSegment with three
        /// points per cubic. Returns false when no figure has two distinct points.
        /// </summary>
        public bool GenerateFitCurve(ref PathFigureCollection input, ref PathFigureCollection output)
        {
            foreach (PathFigure figure in input)
            {
                List<Point> samples = new List<Point>();
                samples.Add(figure.StartPoint);
                foreach (PathSegment segment in figure.Segments)
                {
                    if (segment is PolyLineSegment)
                    {
                        samples.AddRange(((PolyLineSegment)segment).Points);
                    }
                    else if (segment is LineSegment)
                    {
                        samples.Add(((LineSegment)segment).Point);
                    }
                }

                PathFigure fitted = CurveFitter.FitFigure(samples, FitTolerance, 180.0, figure.IsClosed);
                if (fitted != null)
                {
                    output.Add(fitted);
                }
            }
            return output.Count > 0;
        }
    }
}
