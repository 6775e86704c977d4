/*
 * Fits chains of cubic Béziers to sampled points. FitFigure drops repeated samples, marks sharp
 * turns as corners and hands each run between corners to FitCubic. FitCubic spaces parameters by
 * chord length, solves the two handle lengths along fixed end tangents in GenerateBezier, and
 * finds the worst sample in ComputeMaxError. It then emits the cubic, retries with
 * Newton-Raphson-refined parameters, or splits at the worst sample. Every emitted cubic appends
 * three points (handle, handle, end) to one shared list, which becomes a single PolyBezierSegment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace GraphicProcessorClr
{
    /// <summary>
    /// Fits cubic Béziers to a run of sampled points (Schneider, "An Algorithm for Automatically
    /// Fitting Digitized Curves", Graphics Gems, 1990). A figure comes out as its start point and one
    /// PolyBezierSegment holding three points (c1, c2, end) for each cubic.
    /// </summary>
    internal static class CurveFitter
    {
        /// <summary>
        /// Number of reparameterize-and-refit rounds FitCubic tries before it splits a run.
        /// </summary>
        private const int MaxIterations = 4;

        /// <summary>
        /// Fits one figure. tolerance is the largest distance allowed between a sample and the
        /// curve; a turn sharper than cornerAngle degrees between neighbouring samples is kept as a
        /// corner (pass 180 for none). Returns null when fewer than two distinct points remain.
        /// </summary>
        public static PathFigure FitFigure(IList<Point> samples, double tolerance, double cornerAngle, bool closed)
        {
            // For a closed figure this also drops trailing copies of the first point, so the
            // closing point is absent here and is added back below.
            List<Point> pts = RemoveDuplicates(samples, closed);
            if (pts.Count < 2) return null;

            List<Point> beziers = new List<Point>();
            List<int> corners = FindCorners(pts, cornerAngle, closed);
            // ComputeMaxError returns squared distances, so the tolerance is squared to compare
            // like with like; for example, tolerance 0.05 gives 0.0025.
            double error = tolerance * tolerance;

            if (closed == false)
            {
                int from = 0;
                // Corners are ascending interior indices, and each piece ends on the corner where
                // the next one starts. For example, 5 points with a corner at 2 give pieces 0..2
                // and 2..4, so their cubics chain end to end.
                foreach (int corner in corners)
                {
                    FitPiece(pts, from, corner, error, beziers);
                    from = corner;
                }
                FitPiece(pts, from, pts.Count - 1, error, beziers);
            }
            else if (corners.Count == 0)
            {
                // A smooth loop: start and end share one tangent so the joint stays smooth.
                List<Point> loop = new List<Point>(pts);
                // The first point is appended so that the last cubic ends where the figure
                // started.
                loop.Add(pts[0]);
                // This is the direction through pts[0] from its predecessor to its successor. With
                // only two points, pts[1] is also the last point, the difference is zero, and the
                // fallback below is used.
                Vector tangent = pts[1] - pts[pts.Count - 1];
                if (tangent.Length == 0) tangent = pts[1] - pts[0];
                tangent.Normalize();
                // The end tangent is negated because tHat2 must point from the last point back
                // into the curve.
                FitCubic(loop, 0, loop.Count - 1, tangent, -tangent, error, beziers);
            }
            else
            {
                // Start the loop at the first corner so every piece runs corner to corner.
                List<Point> loop = new List<Point>();
                // The loop is rotated to begin at the first corner and holds pts.Count + 1 points,
                // so it starts and ends on that corner. For example, 6 points with corners {2,4}
                // give the loop pts 2,3,4,5,0,1,2 and the pieces 0..2 and 2..6.
                for (int i = 0; i <= pts.Count; i++) loop.Add(pts[(corners[0] + i) % pts.Count]);
                int from = 0;
                for (int c = 1; c < corners.Count; c++)
                {
                    // Because the corners are ascending and none comes before corners[0],
                    // subtracting corners[0] maps an original index to its loop index.
                    int to = corners[c] - corners[0];
                    FitPiece(loop, from, to, error, beziers);
                    from = to;
                }
                FitPiece(loop, from, loop.Count - 1, error, beziers);
                // The figure's StartPoint must be the loop's first point, the first corner,
                // because that is where the first emitted cubic begins.
                pts = loop;
            }

            PathFigure figure = new PathFigure();
            figure.StartPoint = pts[0];
            figure.IsClosed = closed;
            figure.Segments.Add(new PolyBezierSegment(beziers, true));
            return figure;
        }

        private static List<Point> RemoveDuplicates(IList<Point> samples, bool closed)
        {
            List<Point> pts = new List<Point>();
            foreach (Point p in samples)
            {
                // Points closer than 1e-9 to the last kept point are treated as repeats. This
                // keeps the tangent vectors from being zero when they are normalized.
                if (pts.Count > 0 && (p - pts[pts.Count - 1]).Length < 1e-9) continue;
                pts.Add(p);
            }
            if (closed)
            {
                while (pts.Count > 1 && (pts[0] - pts[pts.Count - 1]).Length < 1e-9) pts.RemoveAt(pts.Count - 1);
            }
            return pts;
        }

        private static List<int> FindCorners(List<Point> pts, double cornerAngle, bool closed)
        {
            List<int> corners = new List<int>();
            int n = pts.Count;
            // With fewer than three points there is no vertex that has both a predecessor and a
            // successor.
            if (n < 3) return corners;
            // A closed figure tests every vertex with wrap-around; an open figure skips its two
            // end points.
            int first = closed ? 0 : 1;
            int last = closed ? n - 1 : n - 2;
            for (int i = first; i <= last; i++)
            {
                Vector a = pts[i] - pts[(i - 1 + n) % n];
                Vector b = pts[(i + 1) % n] - pts[i];
                // AngleBetween gives signed degrees in the range -180..180, so the absolute value
                // is the size of the turn. A straight run gives 0 and a square corner gives 90,
                // which is a corner when cornerAngle is 45.
                double turn = Math.Abs(Vector.AngleBetween(a, b));
                if (turn > cornerAngle) corners.Add(i);
            }
            return corners;
        }

        private static void FitPiece(List<Point> d, int first, int last, double error, List<Point> beziers)
        {
            // A run with no span is skipped.
            if (last <= first) return;
            FitCubic(d, first, last, LeftTangent(d, first), RightTangent(d, last), error, beziers);
        }

        private static Vector LeftTangent(List<Point> d, int end)
        {
            // This is the unit direction from the first point of a run to its neighbour, so it
            // points into the run.
            Vector t = d[end + 1] - d[end];
            t.Normalize();
            return t;
        }

        private static Vector RightTangent(List<Point> d, int end)
        {
            Vector t = d[end - 1] - d[end];
            t.Normalize();
            return t;
        }

        private static Vector CenterTangent(List<Point> d, int center)
        {
            // This points backward along the run, from the next sample toward the previous one.
            // The left half uses it as its end tangent and the right half uses its negation, so
            // both halves meet along one line.
            Vector t = d[center - 1] - d[center + 1];
            // When the two neighbours coincide, as on a hairpin, the previous point alone gives
            // the direction.
            if (t.Length == 0) t = d[center - 1] - d[center];
            t.Normalize();
            return t;
        }

        /// <summary>
        /// tHat1 points from d[first] into the curve, tHat2 from d[last] back into it.
        /// </summary>
        private static void FitCubic(List<Point> d, int first, int last, Vector tHat1, Vector tHat2, double error, List<Point> beziers)
        {
            int nPts = last - first + 1;
            if (nPts == 2)
            {
                // Two points are joined by a straight-looking cubic whose handles lie one third of
                // the chord along the tangents. For example, (0,0) to (3,0) with tangents (1,0)
                // and (-1,0) gets the handles (1,0) and (2,0).
                double dist = (d[last] - d[first]).Length / 3.0;
                Emit(new[] { d[first], d[first] + tHat1 * dist, d[last] + tHat2 * dist, d[last] }, beziers);
                return;
            }

            double[] u = ChordLengthParameterize(d, first, last);
            Point[] bezCurve = GenerateBezier(d, first, last, u, tHat1, tHat2);
            int splitPoint;
            double maxError = ComputeMaxError(d, first, last, bezCurve, u, out splitPoint);
            if (maxError < error)
            {
                Emit(bezCurve, beziers);
                return;
            }

            // Close enough to improve by moving the parameters instead of splitting.
            if (maxError < error * 4.0)
            {
                for (int i = 0; i < MaxIterations; i++)
                {
                    double[] uPrime = Reparameterize(d, first, last, u, bezCurve);
                    bezCurve = GenerateBezier(d, first, last, uPrime, tHat1, tHat2);
                    maxError = ComputeMaxError(d, first, last, bezCurve, uPrime, out splitPoint);
                    if (maxError < error)
                    {
                        Emit(bezCurve, beziers);
                        return;
                    }
                    // The next round refines from the parameters just found.
                    u = uPrime;
                }
            }

            // The split point is kept strictly inside the run so that both halves are shorter than
            // the whole, which ends the recursion. A run reaching this point has at least three
            // points, so an interior index exists.
            if (splitPoint <= first) splitPoint = first + 1;
            if (splitPoint >= last) splitPoint = last - 1;
            Vector tHatCenter = CenterTangent(d, splitPoint);
            FitCubic(d, first, splitPoint, tHat1, tHatCenter, error, beziers);
            // Both halves share d[splitPoint]. The right half starts along -tHatCenter, the
            // direction the left half ends in, so the joint is smooth.
            FitCubic(d, splitPoint, last, -tHatCenter, tHat2, error, beziers);
        }

        private static void Emit(Point[] bezCurve, List<Point> beziers)
        {
            // bezCurve[0] is skipped because it equals the previous cubic's end point or the
            // figure's StartPoint.
            beziers.Add(bezCurve[1]);
            beziers.Add(bezCurve[2]);
            beziers.Add(bezCurve[3]);
        }

        /// <summary>
        /// Least-squares control points for the given parameters and end tangents.
        /// </summary>
        private static Point[] GenerateBezier(List<Point> d, int first, int last, double[] uPrime, Vector tHat1, Vector tHat2)
        {
            int nPts = last - first + 1;
            double c00 = 0, c01 = 0, c11 = 0, x0 = 0, x1 = 0;
            Point p0 = d[first];
            Point p3 = d[last];
            for (int i = 0; i < nPts; i++)
            {
                double t = uPrime[i];
                Vector a1 = tHat1 * B1(t);
                Vector a2 = tHat2 * B2(t);
                // This accumulates the 2x2 normal equations for the two handle lengths, with the
                // end points held fixed.
                c00 += a1 * a1;
                c01 += a1 * a2;
                c11 += a2 * a2;
                Vector tmp = d[first + i] - (Point)((Vector)p0 * (B0(t) + B1(t)) + (Vector)p3 * (B2(t) + B3(t)));
                x0 += a1 * tmp;
                x1 += a2 * tmp;
            }

            double detC0C1 = c00 * c11 - c01 * c01;
            double detC0X = c00 * x1 - c01 * x0;
            double detXC1 = x0 * c11 - x1 * c01;
            // Cramer's rule is used here. A singular system yields 0, which then takes the
            // fallback below.
            double alphaL = detC0C1 == 0 ? 0 : detXC1 / detC0C1;
            double alphaR = detC0C1 == 0 ? 0 : detC0X / detC0C1;

            // A degenerate or backward solution falls back to the Wu/Barsky heuristic.
            double segLength = (p3 - p0).Length;
            // The threshold scales with the chord, so the test behaves the same at any drawing
            // size.
            double epsilon = 1.0e-6 * segLength;
            if (alphaL < epsilon || alphaR < epsilon)
            {
                double dist = segLength / 3.0;
                return new[] { p0, p0 + tHat1 * dist, p3 + tHat2 * dist, p3 };
            }
            return new[] { p0, p0 + tHat1 * alphaL, p3 + tHat2 * alphaR, p3 };
        }

        private static double[] Reparameterize(List<Point> d, int first, int last, double[] u, Point[] bezCurve)
        {
            int nPts = last - first + 1;
            double[] uPrime = new double[nPts];
            for (int i = 0; i < nPts; i++)
            {
                // Each sample's parameter takes one Newton step toward the point on the curve
                // nearest that sample.
                uPrime[i] = NewtonRaphsonRootFind(bezCurve, d[first + i], u[i]);
            }
            return uPrime;
        }

        private static double NewtonRaphsonRootFind(Point[] q, Point p, double u)
        {
            Point qU = BezierPoint(q, u);
            Point[] q1 = new Point[3];
            // q1 holds the control points of the first derivative (a quadratic), and q2 below
            // holds those of the second derivative (a line).
            for (int i = 0; i < 3; i++) q1[i] = (Point)((q[i + 1] - q[i]) * 3.0);
            Point[] q2 = new Point[2];
            for (int i = 0; i < 2; i++) q2[i] = (Point)(((Vector)q1[i + 1] - (Vector)q1[i]) * 2.0);
            Point q1U = QuadPoint(q1, u);
            Point q2U = LinePoint(q2, u);
            // This solves (Q(u) - P)·Q'(u) = 0. Its derivative is Q'·Q' + (Q - P)·Q''. When that
            // derivative is zero, the parameter is returned unchanged.
            double numerator = (qU.X - p.X) * q1U.X + (qU.Y - p.Y) * q1U.Y;
            double denominator = q1U.X * q1U.X + q1U.Y * q1U.Y + (qU.X - p.X) * q2U.X + (qU.Y - p.Y) * q2U.Y;
            if (denominator == 0) return u;
            return u - numerator / denominator;
        }

        private static double ComputeMaxError(List<Point> d, int first, int last, Point[] bezCurve, double[] u, out int splitPoint)
        {
            // The default split is the middle sample; for example, first 0 and last 4 give 2.
            splitPoint = (last - first + 1) / 2 + first;
            double maxDist = 0;
            // Only interior samples are measured because the fitted curve passes exactly through
            // both end points. Using >= makes the later of two equal maxima the split point.
            for (int i = first + 1; i < last; i++)
            {
                Point p = BezierPoint(bezCurve, u[i - first]);
                double dist = (p - d[i]).LengthSquared;
                if (dist >= maxDist)
                {
                    maxDist = dist;
                    splitPoint = i;
                }
            }
            return maxDist;
        }

        private static double[] ChordLengthParameterize(List<Point> d, int first, int last)
        {
            int nPts = last - first + 1;
            double[] u = new double[nPts];
            for (int i = 1; i < nPts; i++)
            {
                // The parameters are cumulative chord lengths, scaled below to run from 0 to 1.
                // For example, (0,0), (1,0), (3,0) give 0, 1/3, 1.
                u[i] = u[i - 1] + (d[first + i] - d[first + i - 1]).Length;
            }
            double total = u[nPts - 1];
            for (int i = 1; i < nPts; i++)
            {
                // If all points coincide, the parameters are spaced evenly instead of dividing by
                // zero.
                u[i] = total == 0 ? (double)i / (nPts - 1) : u[i] / total;
            }
            return u;
        }

        private static Point BezierPoint(Point[] q, double t)
        {
            return (Point)((Vector)q[0] * B0(t) + (Vector)q[1] * B1(t) + (Vector)q[2] * B2(t) + (Vector)q[3] * B3(t));
        }

        private static Point QuadPoint(Point[] q, double t)
        {
            double mt = 1 - t;
            return (Point)((Vector)q[0] * (mt * mt) + (Vector)q[1] * (2 * t * mt) + (Vector)q[2] * (t * t));
        }

        private static Point LinePoint(Point[] q, double t)
        {
            return (Point)((Vector)q[0] * (1 - t) + (Vector)q[1] * t);
        }

        /// <summary>
        /// These are the cubic Bernstein weights, which sum to 1 at every u.
        /// </summary>
        private static double B0(double u) { double t = 1.0 - u; return t * t * t; }
        private static double B1(double u) { double t = 1.0 - u; return 3 * u * t * t; }
        private static double B2(double u) { double t = 1.0 - u; return 3 * u * u * t; }
        private static double B3(double u) { return u * u * u; }
    }
}
