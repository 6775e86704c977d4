/*
 * Edits cubic Bezier path segments whose anchors are XML elements: it tests whether a click lies
 * on a segment, finds the curve parameter nearest a point, and splits a segment at a parameter by
 * de Casteljau subdivision. JudgmentInsertIndex flattens a curve built from a point collection and
 * measures the click against each polyline piece through DeterminInsertSegment and GetDistance.
 * GetNearPoint samples and then bisects the parameter t using getBezierPoint. The split methods
 * read each anchor's top-left position and its Back or Front handle attributes, compute new
 * handles, and either write the neighbours' handles back (InsertPoint, SetVicinityAnchorHandle) or
 * only return the new anchor's handles (SetInsertPoint).
 */
using GalvaVan.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.Graphic.PathDesginer
{
    /// <summary>
    /// Path Segment 节点编辑
    /// </summary>
    class PathSegmentDesigner
    {

        /// <summary>
        /// 判定是否符合添加锚点的条件
        /// </summary>
        /// <param name="insertPos"></param>
        /// <param name="pGeometry"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static bool JudgmentInsertIndex(Point insertPos, PathGeometry pGeometry, PointCollection collection)
        {
            // At least six points are needed because indices 0, 2, 4 and 5 are read below; shorter
            // collections never qualify.
            if (collection.Count < 6)
            {
                return false;
            }
            bool insertIndex = false;

            List<double> x = new List<double>();
            x.Add(collection[2].X);
            x.Add(collection[5].X);

            List<double> y = new List<double>();
            y.Add(collection[2].Y);
            y.Add(collection[5].Y);

            // Coarse box test against the curve end points collection[2] and collection[5]: the
            // click is rejected only when it lies outside the open range on both axes, so being
            // strictly between the X values or strictly between the Y values is enough to go on. A
            // coordinate exactly on a bound counts as outside.
            if (!(x.Min() < insertPos.X && insertPos.X < x.Max()))
            {
                if (!(y.Min() < insertPos.Y && insertPos.Y < y.Max()))
                {
                    return false;
                }
            }

            // Each figure is tested in turn and the first hit stops the loop; a geometry with no
            // figures yields false.
            foreach (PathFigure pathFigure in pGeometry.Figures)
            {
                PointCollection flatpointCollection = GetFlattenedPathPointCollection(pathFigure.GetFlattenedPathFigure(), collection);
                if (DeterminInsertSegment(flatpointCollection, insertPos))
                {
                    insertIndex = true;
                    break;
                }
            }

            return insertIndex;
        }

        /// <summary>
        /// 获取Path Segment平滑处理后的坐标Collection
        /// </summary>
        /// <param name="pathFigure"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        private static PointCollection GetFlattenedPathPointCollection(PathFigure pathFigure, PointCollection collection)
        {
            // Builds a one-segment cubic curve starting at collection[2], with control points
            // collection[0] and collection[4], ending at collection[5].
            PathGeometry pGeometry = new PathGeometry();
            PathFigure pFigure = new PathFigure();
            pFigure.StartPoint = collection[2];
            PolyBezierSegment ps = new PolyBezierSegment();
            PointCollection pc = new PointCollection();
            pc.Add(collection[0]);
            pc.Add(collection[4]);
            pc.Add(collection[5]);
            ps.Points = pc;
            pFigure.Segments.Add(ps);
            pGeometry.Figures.Add(pFigure);

            PointCollection tcollection = new PointCollection();

            foreach (PathFigure pf in pGeometry.Figures)
            {
                // GetFlattenedPathFigure approximates the curve with straight-line segments, which
                // are then read point by point.
                foreach (PathSegment path in pf.GetFlattenedPathFigure().Segments)
                {
                    PointCollection pointcollection = new PointCollection();

                    if (path is LineSegment)
                    {
                        Point p = (path as LineSegment).Point;

                        pointcollection.Add(p);
                    }
                    else if (path is PolyLineSegment)
                    {
                        pointcollection = (path as PolyLineSegment).Points;
                    }

                    // tcollection is replaced, not appended to, for each flattened segment, so
                    // only the points of the last segment are returned; a segment that is neither
                    // a LineSegment nor a PolyLineSegment leaves it empty. Clone gives a copy
                    // separate from the flattened figure.
                    tcollection = pointcollection.Clone();
                }
            }
            return tcollection;
        }

        /// <summary>
        /// Treats consecutive point pairs as line pieces and answers true as soon as the click's
        /// squared distance to one is under 2, about 1.41 units; a collection with zero or one
        /// point has no piece and returns false.
        /// </summary>
        private static bool DeterminInsertSegment(PointCollection pointcollection, Point current)
        {
            int index = 0;

            foreach (Point p in pointcollection)
            {
                // The last point has no successor, so reaching it ends the search without a hit.
                if (index == pointcollection.Count() - 1)
                {
                    return false;
                }

                double m = GetDistance(pointcollection[index], pointcollection[index + 1], current);

                if (m < 2)
                {
                    return true;
                }

                index++;
            }
            return false;
        }

        /// <summary>
        /// 根据当前点判定，点击点是否在当前两点为焦点的buffer范围内。
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="pe"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private static double GetDistance(Point ps, Point pe, Point point)
        {
            // Returns the squared distance from point to the segment ps–pe, not the distance
            // itself, which is why the caller compares against a squared threshold.
            Vector v = pe - ps;

            List<double> x = new List<double>();
            x.Add(ps.X);
            x.Add(pe.X);

            List<double> y = new List<double>();
            y.Add(ps.Y);
            y.Add(pe.Y);

            // A zero-length segment is a single point, so the squared distance to ps is returned.
            if (v.Length == 0)
            {
                double dy, dx;
                dy = ps.X - point.X;

                dx = ps.Y - point.Y;

                return dy * dy + dx * dx;
            }

            // u is the projection of the point onto the segment as a fraction of its length; e.g.
            // ps (0,0), pe (10,0), point (5,1) gives u = 50 / 100 = 0.5.
            double u = ((point.X - ps.X) * v.X + (point.Y - ps.Y) * v.Y) / v.LengthSquared;
            // Projections before ps or beyond pe are measured to the nearer end point rather than
            // to the infinite line.
            if (u <= 0)
            {
                return (point - ps).LengthSquared;
            }
            if (u >= 1)
            {
                return (point - pe).LengthSquared;
            }

            double a = v.Y, b = v.X;

            // c is the cross product of the segment vector with the vector to the point, so c
            // squared over the squared segment length is the squared perpendicular distance; in
            // the example c = 0*5 - 10*1 = -10 and the result is 100 / 100 = 1.
            double c = a * (point.X - ps.X) - b * (point.Y - ps.Y);

            return Math.Abs(c * c / (a * a + b * b));
        }

        /// <summary>
        /// Pairs a curve point with the parameter t that produced it, so GetNearPoint can track the
        /// ends and centre of its search bracket.
        /// </summary>
        class BEZIER_ONCURVEPOINT
        {
            public Point pt;
            public double t;
        }
        /// <summary>
        /// Evaluates the cubic Bezier with control points 0 to 3 of the collection at t in
        /// Bernstein form; at t = 0.5 the weights are 1/8, 3/8, 3/8, 1/8. The collection needs at
        /// least four points.
        /// </summary>
        private static Point getBezierPoint(PointCollection myPointCollection, double t)
        {
            var x = Math.Pow(1 - t, 3) * myPointCollection[0].X + 3 * t * Math.Pow(1 - t, 2) * myPointCollection[1].X +
                3 * t * t * (1 - t) * myPointCollection[2].X + t * t * t * myPointCollection[3].X;
            var y = Math.Pow(1 - t, 3) * myPointCollection[0].Y + 3 * t * Math.Pow(1 - t, 2) * myPointCollection[1].Y +
                3 * t * t * (1 - t) * myPointCollection[2].Y + t * t * t * myPointCollection[3].Y;
            return new Point(x, y);
        }
        /// <summary>
        /// Squared length of a difference vector carried in a Point; the square root is skipped
        /// because only comparisons are made.
        /// </summary>
        private static double GetLengthLL2(Point size)
        {
            return size.X * size.X + size.Y * size.Y;
        }
        /// <summary>
        /// Approximates the parameter t in [0, 1] of the curve point closest to current_pos and
        /// returns that t.
        /// </summary>
        public static double GetNearPoint(PointCollection myPointCollection, Point current_pos)
        {
            // Starts at int.MaxValue so that a closer sample replaces it.
            double nearestLength = int.MaxValue;

            var temp_curveon = new BEZIER_ONCURVEPOINT();
            var bl_curveon = new BEZIER_ONCURVEPOINT();
            var br_curveon = new BEZIER_ONCURVEPOINT();
            var cur_curveon = new BEZIER_ONCURVEPOINT();
            var curvePoint = new BEZIER_ONCURVEPOINT();
            bl_curveon.t = -1;
            var nearestIndex = 2;
            cur_curveon.t = 0;
            // Coarse pass: samples t = 0, 0.25, 0.5, 0.75, 1 and keeps the index of the nearest;
            // an exact hit stops early with cur_curveon.t still holding that sample's t.
            for (int i = 0; i <= 4; i++)
            {
                cur_curveon.pt = getBezierPoint(myPointCollection, cur_curveon.t);
                double curLength = GetLengthLL2(new Point(cur_curveon.pt.X - current_pos.X, cur_curveon.pt.Y - current_pos.Y));
                if (nearestLength > curLength)
                {
                    nearestLength = curLength;
                    nearestIndex = i;
                    if (curLength == 0)
                    {
                        break;
                    }
                }
                cur_curveon.t += 0.25;
            }
            // On an exact hit cur_curveon already carries the matching t, so it becomes the result
            // with no refinement.
            if (nearestLength == 0)
            {
                bl_curveon = cur_curveon;
            }
            else
            {
                //中心点 按顺序依次是 0，1/4,2/4,3/4,4/4
                if (nearestIndex == 0)
                    nearestIndex += 1;
                else if (nearestIndex == 4)
                    nearestIndex -= 1;
                // After the nearest index is moved off an end (0 becomes 1, 4 becomes 3) so both
                // neighbours exist, bl is the centre, br the lower neighbour and cur the upper
                // one; e.g. a nearest sample at t = 0 gives the bracket 0, 0.25, 0.5.
                bl_curveon.t = 0.25 * nearestIndex;
                bl_curveon.pt = getBezierPoint(myPointCollection, bl_curveon.t);
                br_curveon.t = 0.25 * (nearestIndex - 1);
                br_curveon.pt = getBezierPoint(myPointCollection, br_curveon.t);
                cur_curveon.t = 0.25 * (nearestIndex + 1);
                cur_curveon.pt = getBezierPoint(myPointCollection, cur_curveon.t);
                // Ten bisection rounds: each takes the midpoint on either side of bl and keeps the
                // half around whichever midpoint is closer, so the bracket width halves each
                // round, from 0.5 to about 0.0005.
                for (int k = 0; k < 10; k++)
                {
                    temp_curveon = new BEZIER_ONCURVEPOINT();
                    curvePoint = new BEZIER_ONCURVEPOINT();
                    temp_curveon.t = (br_curveon.t + bl_curveon.t) / 2;
                    curvePoint.t = (bl_curveon.t + cur_curveon.t) / 2;
                    temp_curveon.pt = getBezierPoint(myPointCollection, temp_curveon.t);
                    curvePoint.pt = getBezierPoint(myPointCollection, curvePoint.t);
                    double templength1 = GetLengthLL2(new Point(temp_curveon.pt.X - current_pos.X, temp_curveon.pt.Y - current_pos.Y));
                    double templength2 = GetLengthLL2(new Point(curvePoint.pt.X - current_pos.X, curvePoint.pt.Y - current_pos.Y));
                    nearestLength = templength1;
                    if (templength1 == 0)
                    {
                        bl_curveon = temp_curveon;
                        nearestLength = 0;
                        break;
                    }
                    else if (templength2 == 0)
                    {
                        bl_curveon = curvePoint;
                        break;
                    }
                    else if (templength1 == templength2)
                    {
                        // Equal distances shrink the bracket to the two midpoints while bl stays
                        // the centre.
                        br_curveon = temp_curveon;
                        cur_curveon = curvePoint;
                    }
                    else if (templength1 < templength2)
                    {
                        // Left midpoint closer: the bracket becomes old lower end to old centre,
                        // centred on the left midpoint.
                        cur_curveon = bl_curveon;
                        bl_curveon = temp_curveon;
                    }
                    else
                    {
                        // Right midpoint closer: the bracket becomes old centre to old upper end,
                        // centred on the right midpoint.
                        br_curveon = bl_curveon;
                        bl_curveon = curvePoint;
                        nearestLength = templength2;
                    }
                }

            }
            return bl_curveon.t;
        }

        /// <summary>
        /// Splits the cubic segment between insertAnchor and its next sibling at t, writes the
        /// shortened handles into both neighbours, and returns the new anchor's front handle,
        /// current as its position, and its back handle.
        /// </summary>
        public static PointCollection InsertPoint(XElement xml, Point current, XElement insertAnchor, int insertPos, Point startpoint, PolyBezierSegment ps, double t)
        {
            PointCollection mResultpoint = new PointCollection(3);

            // t is rounded to one decimal with banker's rounding, so 0.25 becomes 0.2 and 0.37
            // becomes 0.4; handles follow the rounded t while current is used unchanged as the new
            // anchor position.
            t = Math.Round(t, 1, MidpointRounding.ToEven);

            XElement front_anchor = insertAnchor;

            // The segment's end anchor must be the very next node and an XElement, or back_anchor
            // is null.
            XElement back_anchor = insertAnchor.NextNode as XElement;

            var coefficient1 = 1 - t;
            var coefficient2 = (t * t);
            var coefficient3 = coefficient1 * coefficient1;




            Point rtop2 = XElementUtility.GetXElementTopLeft(front_anchor);
            Point ltop2 = XElementUtility.GetXElementTopLeft(back_anchor);

            // Control points are P0 = rtop2, P1 = the front anchor's Back handle, P2 = the back
            // anchor's Front handle, P3 = ltop2; handle attributes become positions through
            // OffsetP against their own anchor's top-left.
            Point back_hand2 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(front_anchor, "BackX"), XElementUtility.XParserDouble(front_anchor, "BackY")), rtop2);
            Point front_hand2 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(back_anchor, "FrontX"), XElementUtility.XParserDouble(back_anchor, "FrontY")), ltop2);


            // First de Casteljau level: rt lies at t between P0 and P1 and becomes the front
            // anchor's new Back handle; lt lies at t between P2 and P3 and becomes the back
            // anchor's new Front handle.
            Point rt = new Point();
            rt.X = coefficient1 * rtop2.X + t * back_hand2.X;
            rt.Y = coefficient1 * rtop2.Y + t * back_hand2.Y;

            Point lt = new Point();
            lt.X = coefficient1 * front_hand2.X + t * ltop2.X;
            lt.Y = coefficient1 * front_hand2.Y + t * ltop2.Y;

            // Second level as quadratic Bernstein sums: P012 ends the left sub-curve as the new
            // anchor's front handle and P123 starts the right one as its back handle. With P0
            // (0,0), P1 (0,10), P2 (10,10), P3 (10,0) and t = 0.5 these are (2.5,7.5) and (5,7.5),
            // while rt and lt are (0,5) and (10,5).
            Point insertedFrontHandle = new Point();
            insertedFrontHandle.X = coefficient3 * rtop2.X + (2 * coefficient1 * t) * back_hand2.X + coefficient2 * front_hand2.X;
            insertedFrontHandle.Y = coefficient3 * rtop2.Y + (2 * coefficient1 * t) * back_hand2.Y + coefficient2 * front_hand2.Y;

            Point insertedBackHandle = new Point();

            insertedBackHandle.X = coefficient3 * back_hand2.X + (2 * coefficient1 * t) * front_hand2.X + coefficient2 * ltop2.X;
            insertedBackHandle.Y = coefficient3 * back_hand2.Y + (2 * coefficient1 * t) * front_hand2.Y + coefficient2 * ltop2.Y;

            // Handles are written back through ReOffsetP against the same anchor position used
            // when reading them; this changes the XML elements in place.
            Point _newAnchorBack = BezierUtilty.ReOffsetP(rt, rtop2);
            front_anchor.SetAttributeValue("BackX", _newAnchorBack.X);
            front_anchor.SetAttributeValue("BackY", _newAnchorBack.Y);

            Point _newAnchorFront = BezierUtilty.ReOffsetP(lt, ltop2);
            back_anchor.SetAttributeValue("FrontX", _newAnchorFront.X);
            back_anchor.SetAttributeValue("FrontY", _newAnchorFront.Y);

            // Result order is front handle, anchor position, back handle.
            mResultpoint.Add(new Point(insertedFrontHandle.X, insertedFrontHandle.Y));
            mResultpoint.Add(new Point(current.X, current.Y));
            mResultpoint.Add(new Point(insertedBackHandle.X, insertedBackHandle.Y));
            return mResultpoint;

        }
        /// <summary>
        /// 设置插入点
        /// </summary>
        /// <param name="current"></param>
        /// <param name="insertAnchor"></param>
        /// <param name="insertPos"></param>
        /// <returns></returns>
        public static PointCollection SetInsertPoint(XElement xml, Point current, XElement insertAnchor, int insertPos, double t)
        {
            // Same subdivision as InsertPoint, but it only returns the new anchor's handles and
            // leaves both neighbouring anchors unchanged; SetVicinityAnchorHandle performs the
            // neighbour update separately.
            PointCollection mResultpoint = new PointCollection(3);
            t = Math.Round(t, 1, MidpointRounding.ToEven);

            XElement front_anchor = insertAnchor;

            // Here insertAnchor is the segment start and its next sibling element is the segment
            // end.
            XElement back_anchor = insertAnchor.NextNode as XElement;

            var coefficient1 = 1 - t;
            var coefficient2 = (t * t);
            var coefficient3 = coefficient1 * coefficient1;




            Point rtop2 = XElementUtility.GetXElementTopLeft(front_anchor);
            Point ltop2 = XElementUtility.GetXElementTopLeft(back_anchor);

            Point back_hand2 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(front_anchor, "BackX"), XElementUtility.XParserDouble(front_anchor, "BackY")), rtop2);
            Point front_hand2 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(back_anchor, "FrontX"), XElementUtility.XParserDouble(back_anchor, "FrontY")), ltop2);


            Point rt = new Point();
            rt.X = coefficient1 * rtop2.X + t * back_hand2.X;
            rt.Y = coefficient1 * rtop2.Y + t * back_hand2.Y;

            Point lt = new Point();
            lt.X = coefficient1 * front_hand2.X + t * ltop2.X;
            lt.Y = coefficient1 * front_hand2.Y + t * ltop2.Y;

            Point insertedFrontHandle = new Point();
            insertedFrontHandle.X = coefficient3 * rtop2.X + (2 * coefficient1 * t) * back_hand2.X + coefficient2 * front_hand2.X;
            insertedFrontHandle.Y = coefficient3 * rtop2.Y + (2 * coefficient1 * t) * back_hand2.Y + coefficient2 * front_hand2.Y;

            Point insertedBackHandle = new Point();

            insertedBackHandle.X = coefficient3 * back_hand2.X + (2 * coefficient1 * t) * front_hand2.X + coefficient2 * ltop2.X;
            insertedBackHandle.Y = coefficient3 * back_hand2.Y + (2 * coefficient1 * t) * front_hand2.Y + coefficient2 * ltop2.Y;

            mResultpoint.Add(new Point(insertedFrontHandle.X, insertedFrontHandle.Y));
            mResultpoint.Add(new Point(current.X, current.Y));
            mResultpoint.Add(new Point(insertedBackHandle.X, insertedBackHandle.Y));
            return mResultpoint;
        }
        public static void SetVicinityAnchorHandle(XElement insertAnchor, double t)
        {
            PointCollection mResultpoint = new PointCollection(3);
            t = Math.Round(t, 1, MidpointRounding.ToEven);

            // insertAnchor is taken as the already inserted middle anchor, whose previous and next
            // siblings are the original segment ends; it must run after the new element is placed
            // between them, and with the same t as SetInsertPoint, for the handles to match.
            XElement leftAnchor = insertAnchor.PreviousNode as XElement;
            XElement rightAnchor = insertAnchor.NextNode as XElement;


            var coefficient1 = 1 - t;
            var coefficient2 = (t * t);
            var coefficient3 = coefficient1 * coefficient1;




            Point rtop2 = XElementUtility.GetXElementTopLeft(leftAnchor);
            Point ltop2 = XElementUtility.GetXElementTopLeft(rightAnchor);

            Point back_hand2 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(leftAnchor, "BackX"), XElementUtility.XParserDouble(leftAnchor, "BackY")), rtop2);
            Point front_hand2 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(rightAnchor, "FrontX"), XElementUtility.XParserDouble(rightAnchor, "FrontY")), ltop2);


            Point rt = new Point();
            rt.X = coefficient1 * rtop2.X + t * back_hand2.X;
            rt.Y = coefficient1 * rtop2.Y + t * back_hand2.Y;

            Point lt = new Point();
            lt.X = coefficient1 * front_hand2.X + t * ltop2.X;
            lt.Y = coefficient1 * front_hand2.Y + t * ltop2.Y;

            Point insertedFrontHandle = new Point();
            insertedFrontHandle.X = coefficient3 * rtop2.X + (2 * coefficient1 * t) * back_hand2.X + coefficient2 * front_hand2.X;
            insertedFrontHandle.Y = coefficient3 * rtop2.Y + (2 * coefficient1 * t) * back_hand2.Y + coefficient2 * front_hand2.Y;

            Point insertedBackHandle = new Point();

            insertedBackHandle.X = coefficient3 * back_hand2.X + (2 * coefficient1 * t) * front_hand2.X + coefficient2 * ltop2.X;
            insertedBackHandle.Y = coefficient3 * back_hand2.Y + (2 * coefficient1 * t) * front_hand2.Y + coefficient2 * ltop2.Y;

            // As in InsertPoint, leftAnchor's Back handle and rightAnchor's Front handle are
            // shortened to the first-level points rt and lt, written back through ReOffsetP
            // against their own anchor positions.
            Point _newAnchorBack = BezierUtilty.ReOffsetP(rt, rtop2);
            leftAnchor.SetAttributeValue("BackX", _newAnchorBack.X);
            leftAnchor.SetAttributeValue("BackY", _newAnchorBack.Y);

            Point _newAnchorFront = BezierUtilty.ReOffsetP(lt, ltop2);
            rightAnchor.SetAttributeValue("FrontX", _newAnchorFront.X);
            rightAnchor.SetAttributeValue("FrontY", _newAnchorFront.Y);
        }
    }
}
