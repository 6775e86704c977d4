/*
 * Builds point lists for regular polygons and stars sized to a box. Vertices start on the unit
 * circle with the first at (0, -1), the top in WPF's downward Y. MakeShapeCenterOffset records the
 * lowest corner and the half-extents of their bounds, and GeneratePoint shifts each point by that
 * corner and scales it so the bounds fill the requested size. Stars add an inner ring made by
 * rotating and scaling the outer ring, reordered so each inner point follows its outer one, and
 * the two rings are interleaved.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

namespace GalvaVan.Utilities
{
    public static class PolygonPointsUtility
    {
        public static Point GeneratePoint(Point pt, Size size, PointCollection info)
        {
            Point point = new Point(pt.X, pt.Y);
            // info[0] is the minimum corner and info[1] the half-extents from
            // MakeShapeCenterOffset; both half-extents must be non-zero for the scale to be
            // finite.
            var baseCoordinate = info[0];
            point.Offset(-baseCoordinate.X, -(info[0].Y));
            
            // Example, triangle in 100 by 100: corner (-0.87, -1), half-extents (0.87, 0.75);
            // vertex (0.87, 0.5) shifts to (1.74, 1.5) and scales to (100, 100), and the top
            // vertex (0, -1) becomes (50, 0).
            point.X = point.X * (size.Width / (info[1].X * 2));
            point.Y = point.Y * (size.Height / (info[1].Y * 2));

            point.X = Math.Round(point.X, 2);
            point.Y = Math.Round(point.Y, 2);
            
            return point;
        }

        /// <summary>
        /// 多角形の外周座標を生成するメソッド.
        /// </summary>
        /// <param name="num">頂点の数.</param>
        /// <returns>生成された頂点座標.</returns>
        public static PointCollection MakeShapeOuterVertex(int num)
        {
            PointCollection list = new PointCollection();
            double radX, radY;
            double k = Math.PI / 2;

            for (int i = 0; i < num; i++)
            {
                // Subtracting pi/2 starts at -90 degrees, so num 4 gives (0,-1), (1,0), (0,1),
                // (-1,0), running clockwise on screen.
                radX = Math.Cos(2 * i * Math.PI / num - k);
                radY = Math.Sin(2 * i * Math.PI / num - k);

                // XAMLで値の誤差が大きくなるのを防ぐ.
                radX = Math.Round(radX, 2);
                radY = Math.Round(radY, 2);

                list.Add(new Point(radX, radY));
            }

            return list;
        }

        /// <summary>
        /// 座標を回転する
        /// </summary>
        /// <param name="points">座標コレクション</param>
        /// <param name="deg">回転角</param>
        /// <param name="factor">倍率</param>
        /// <returns></returns>
        public static PointCollection RoatateShape(PointCollection points, double deg, Point factor)
        {
            PointCollection list = new PointCollection();
            DegreeToRadiun(deg);

            foreach (Point pt in points)
            {
                var p = RotateCoodinate(pt, deg);
                p.X *= factor.X;
                p.Y *= factor.Y;
                list.Add(p);
            }

            return list;
        }

        /// <summary>
        /// 角度をラジアンに変換する
        /// </summary>
        /// <param name="deg"></param>
        /// <returns></returns>
        public static double DegreeToRadiun(double deg)
        {
            return deg * Math.PI / 180;
        }

        /// <summary>
        /// 座標を回転させる 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="deg"></param>
        /// <returns></returns>
        public static Point RotateCoodinate(Point p, double deg)
        {
            double rad = DegreeToRadiun(deg);
            // Standard rotation matrix; positive degrees turn from +X toward +Y, which is
            // clockwise on a Y-down screen. Example: (0, -1) at 90 degrees becomes (1, 0).
            double nx = (Math.Cos(rad)) * p.X - (Math.Sin(rad) * p.Y);
            double ny = (Math.Sin(rad)) * p.X + (Math.Cos(rad) * p.Y);

            return new Point(nx, ny);
        }

        /// <summary>
        /// 中心から X / 2 , Y / 2 した場所に外周を描くために、offset量を求めるメソッド.
        /// </summary>
        /// <param name="collection">対象の座標.</param>
        /// <returns>offsetすべきの座標.</returns>
        public static PointCollection MakeShapeCenterOffset(PointCollection collection)
        {
            List<double> listX = new List<double>();
            List<double> listY = new List<double>();

            foreach (Point item in collection)
            {
                listX.Add(item.X);
                listY.Add(item.Y);
            }

            // The collection must hold at least one point, since Enumerable.Min and Max throw on
            // an empty sequence.
            Point minPoint = new Point(listX.Min(), listY.Min());
            Point maxPoint = new Point(listX.Max(), listY.Max());

            PointCollection list = new PointCollection();
            list.Add(minPoint);

            // For rings around the origin, with min at or below zero and max at or above it, this
            // is half the width and half the height of the bounds.
            double x = (Math.Abs(minPoint.X) + Math.Abs(maxPoint.X)) / 2;
            double y = (Math.Abs(minPoint.Y) + Math.Abs(maxPoint.Y)) / 2;
                list.Add(new Point(x, y));

            return list;
        }

        /// <summary>
        /// 任意の多角形を生成する.
        /// </summary>
        /// <param name="size">サイズ.</param>
        /// <param name="vertex">頂点の数.</param>
        /// <returns>正多角形の座標.</returns>
        public static PointCollection MakePolygonVertex(Size size, int vertex)
        {
            PointCollection points = new PointCollection();
            PointCollection collection = MakeShapeOuterVertex(vertex);
            PointCollection offset = MakeShapeCenterOffset(collection);
            Point before;

            for (int i = 0; i < collection.Count; i++)
            {
                before = GeneratePoint(collection[i], size, offset);
                points.Add(before);
            }

            return points;
        }

        /// <summary>
        /// 星型を形成する座標コレクションを生成するメソッド.
        /// </summary>
        /// <param name="size">サイズ.</param>
        /// <param name="vertex">頂点数.</param>
        /// <param name="twist">回転量.</param>
        /// <param name="concave">へこみ値.</param>
        /// <returns>座標コレクション.</returns>
        public static PointCollection MakeStarVertex(Size size, int vertex, double twist, Point concave)
        {
            PointCollection startCollection = MakeShapeOuterVertex(vertex);
            PointCollection center = MakeShapeCenterOffset(startCollection);

            double deg = (180);

            // The inner ring is turned so it sits between outer vertices: by 180/vertex degrees
            // when vertex is a multiple of 4 (8 gives 22.5), by 90 for other even counts, and by
            // 180 for odd counts; twist is then added on top.
            if ((vertex % 2 == 0) && (vertex % 4 == 0))
            {
                deg /= vertex;
            }
            else if ((vertex % 2 == 0) && (vertex % 4 != 0))
            {
                deg /= 2;
            }

            deg += twist;
            PointCollection innerCollection = RoatateShape(startCollection, deg, concave);
            CorrectInnerCoordinate(ref innerCollection, vertex);
         
            Point before;
            PointCollection collection = new PointCollection();
            // Inner points use the outer ring's corner and half-extents, so both rings share one
            // transform and the result holds 2 * vertex points, alternating outer and inner.
            for (int i = 0; i < startCollection.Count; i++)
            {
                before = GeneratePoint(startCollection[i], size, center);
                collection.Add(before);
                before = GeneratePoint(innerCollection[i], size, center);
                collection.Add(before);
            }

            return collection;
        }

        /// <summary>
        /// 座標コレクションをずらす
        /// </summary>
        /// <param name="list"></param>
        /// <param name="vertex"></param>
        private static void CorrectInnerCoordinate(ref PointCollection list, int vertex)
        {
            // A turn of 180/vertex already puts inner point i midway between outer i and i + 1.
            if (vertex % 4 == 0)
            {
                return;
            }

            int index  = 0;
            Point before = new Point();
            PointCollection tempList = new PointCollection();
            for (int i = 0; i < list.Count; i++)
            {
                if (vertex % 2 == 1)         // 頂点の数が奇数の場合
                {
                    // Odd counts: after a 180 degree turn, the point between outer i and i + 1 is
                    // entry i + vertex/2 + 1, wrapping around; with 5, i = 0 takes entry 3.
                    index = (vertex / 2) + i + 1;
                    if (index >= list.Count)
                    {
                        index = i - (vertex / 2);
                    }
                }
                else                        // 頂点の数が偶数の場合(4の倍数以外)
                {
                    int offset = (vertex / 4);
                    // Even counts not divisible by 4: after a 90 degree turn the match is entry i
                    // - vertex/4, wrapped forward; with 6, i = 0 takes entry 5 and i = 1 takes
                    // entry 0.
                    index = i + vertex - offset;
                    if (index >= list.Count)
                    {
                       index = i - offset;
                    }
                }

                before = list[index];
                tempList.Add(before);
            }

            list.Clear();
            list = tempList;
        }
    }
}
