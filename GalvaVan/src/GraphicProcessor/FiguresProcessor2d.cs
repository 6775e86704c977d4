/*
 * Models 2D outlines as straight segments and tests them against points and each other. Side2d
 * holds one segment with its line equation Ax+By+C=0 and a padded bounding box; both are derived
 * values that must be recalculated after any endpoint change, and CopyFrom, Shift and Scale do
 * this themselves. PolySide2d is an ordered chain of sides built by flattening a WPF PathFigure,
 * with a union box and a winding test based on its leftmost start point. PolySides2d groups one
 * chain per figure of a shape, decides insideness with a leftward ray, and orients chains so outer
 * ones test counterclockwise and holes clockwise. CrossPoint2d and CrossPoints2d record
 * intersection points, matched by position, together with the outline and side indices on both
 * sides.
 */
using System;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Collections.Generic;

namespace GraphicProcessor
{
    /// <summary>
    /// A, B, C and Box are derived from the endpoints, so code that assigns StartPoint or EndPoint
    /// directly, as PolySide2d.AddOutline does, must call CalcCoef and CalcBox before the side is
    /// used in overlap or crossing tests.
    /// </summary>
    public class Side2d
    {
        //=========================================================
        // 変数
        //=========================================================

        // 線分の始点
        public Vector2d StartPoint { get; set; }

        // 〃 終点
        public Vector2d EndPoint { get; set; }

        // 係数：線分を直線の方程式で表した時の係数(係数部は、Ax+By+C = 0)
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }

        // 矩形
        public Box2d Box { get; set; }

        //=========================================================
        // コンストラクタ
        //=========================================================
        public Side2d()
        {
            // CopyFrom and Reverse write into the existing StartPoint and EndPoint objects, so
            // both must exist from construction.
            StartPoint = new Vector2d();
            EndPoint = new Vector2d();

            Box = new Box2d();
        }

        //=========================================================
        // メソッド
        //=========================================================

        //---------------------------------------------------------
        // 線分をクリアする
        //---------------------------------------------------------
        public void Initialize()
        {
            // The points are replaced and the coefficients zeroed, while Box is reset in place
            // rather than replaced.
            StartPoint = new Vector2d(0, 0);
            EndPoint = new Vector2d(0, 0);
            A = B = C = 0;
            Box.Reset();
        }

        //---------------------------------------------------------
        // 係数をセットする
        //---------------------------------------------------------        
        public void CalcCoef()
        {            
            double x1 = StartPoint.X;
            double y1 = StartPoint.Y;
            double x2 = EndPoint.X;
            double y2 = EndPoint.Y;
            // Two-point form of the line: substituting (x1,y1) gives (y2-y1)x1+(x1-x2)y1+x2y1-x1y2
            // = 0, and (x2,y2) also gives 0. Example: (0,0)-(2,4) gives A=4, B=-2, C=0.
            A = y2 - y1;
            B = x1 - x2;
            C = (x2 * y1) - (x1 * y2);

            // 他の線と交点が検出できないのはオーバフローしているせいのような気がする
            if (MathEx.IsEqual(A, 0) == true)
            {
                if (MathEx.IsEqual(B, 0) == false)
                {
                    C /= B;
                    B = 1;
                }
            }
            else
            {
                if (MathEx.IsEqual(B, 0) == true)
                {
                    C /= A;
                    A = 1;
                }
                else
                {
                    // (Bが０の時があるから合わせて見た)
                    if (Math.Abs(A) > Math.Abs(B))
                    {
                        A /= B;
                        C /= B;
                        B = 1;
                    }
                    else
                    {
                        B /= A;
                        C /= A;
                        A = 1;
                    }
                }
            }
        }

        //---------------------------------------------------------
        // 矩形をセットする
        //---------------------------------------------------------
        public void CalcBox()
        {
            //---- 始点の取得 --------------------------------
            Box.Reset();
            // The box is rebuilt from nothing, so it holds exactly the two endpoints.
            Box.Update(StartPoint);
            Box.Update(EndPoint);

            //---- 矩形の保障 --------------------------------
            // 誤差修正(ゼロ割対策)
            if (MathEx.IsEqual(Box.MinX, Box.MaxX) == true)
            {
                Box.MinX -= 0.01;
                Box.MaxX += 0.01;
            }

            if (MathEx.IsEqual(Box.MinY, Box.MaxY) == true)
            {
                Box.MinY -= 0.01;
                Box.MaxY += 0.01;
            }
        }

        //---------------------------------------------------------
        // 線分のコピー：SideType
        //---------------------------------------------------------
        public void CopyFrom<SideType>(SideType side) where SideType : Side2d
        {
            // Coordinates are copied into this side's own vectors, so the two sides share no
            // Vector2d, and the coefficients and box are recomputed rather than copied.
            StartPoint.CopyFrom(side.StartPoint);
            EndPoint.CopyFrom(side.EndPoint);

            CalcCoef();
            CalcBox();
        }

        //---------------------------------------------------------
        // 中点を返す
        //---------------------------------------------------------
        public Vector2d GetMidPoint()
        {
            return new Vector2d((StartPoint + EndPoint) / 2);
        }

        //---------------------------------------------------------
        // 線分の長さを返す
        //---------------------------------------------------------
        public double GetLength()
        {
            Vector2d vec = new Vector2d(EndPoint - StartPoint);

            return vec.GetNorm();
        }

        //---------------------------------------------------------
        // 線分がX軸に対してどのぐらい角度があるか
        //---------------------------------------------------------
        public double GetAbsAngle()
        {
            Vector2d vec = new Vector2d(EndPoint - StartPoint);

            // Result is in radians in (-π, π], measured from start to end: (0,0)-(0,1) gives π/2,
            // and the reversed segment gives -π/2.
            return Math.Atan2(vec.Y, vec.X);
        }

        //---------------------------------------------------------
        // 方向ベクトルを返す
        //---------------------------------------------------------
        public Vector2d GetDirVector()
        {
            Vector2d vec = new Vector2d(EndPoint - StartPoint);
            // Direction runs from start to end and is normalized to unit length.
            vec.Normalize();

            return vec;
        }

        //---------------------------------------------------------
        // 法線ベクトルを返す
        //---------------------------------------------------------
        public Vector2d GetNormVector(bool right)
        {
            // Built from the unit direction, so flipping the segment with Reverse also flips which
            // side each normal points to.
            Vector2d vec = GetDirVector();
            if (right == false) return vec.GetLeftNormVector();
            return vec.GetRightNormVector();
        }

        //---------------------------------------------------------
        // 移動
        //---------------------------------------------------------
        public void Shift(Size shift)
        {
            // Both endpoints move by the same amount, and the coefficients and box are
            // recalculated because both depend on position.
            StartPoint = StartPoint + shift;
            EndPoint = EndPoint + shift;

            CalcCoef();
            CalcBox();
        }

        //---------------------------------------------------------
        // 移動
        //---------------------------------------------------------
        public void Shift(Vector2d shift)
        {
            StartPoint = StartPoint + shift;
            EndPoint = EndPoint + shift;

            CalcCoef();
            CalcBox();
        }

        //---------------------------------------------------------
        // 直交方向に伸び縮み
        //---------------------------------------------------------
        public void Offset(Size offset)
        {
            // Moves the whole segment sideways along its right-hand normal, scaled by offset;
            // because this goes through Shift, length and direction stay the same.
            Vector2d offVec = GetNormVector(true);
            offVec *= offset;

            Shift(offVec);
        }

        //---------------------------------------------------------
        // 拡大縮小
        //---------------------------------------------------------
        public void Scale(Size scale)
        {
            // Coefficients and box depend on the endpoints, so both are recalculated after the
            // multiplication.
            StartPoint *= scale;
            EndPoint *= scale;
            CalcCoef();
            CalcBox();
        }

        //---------------------------------------------------------
        // 端点反転
        //---------------------------------------------------------        
        public void Reverse()
        {
            // CopyFrom writes into the existing objects, so the start coordinates are saved first;
            // copying EndPoint into StartPoint directly would lose them.
            Vector2d _Point = new Vector2d();	// 一時変数

            _Point.CopyFrom(StartPoint);
            StartPoint.CopyFrom(EndPoint);
            EndPoint.CopyFrom(_Point);

            // Only the coefficients are recalculated: the box depends only on the pair of points,
            // which is unchanged by the swap.
            CalcCoef();
        }

        //---------------------------------------------------------
        // 二線分のボックスどうしの隙間の距離
        //---------------------------------------------------------        
        public double GetBoxDistance<SideType>(SideType side) where SideType : Side2d
        {
            // Measures the gap between the two padded boxes with Box2d.GetDistance, not between
            // the segments themselves.
            return Box.GetDistance(side.Box);
        }

        //---------------------------------------------------------
        // 点と線分の距離
        //---------------------------------------------------------        
        public double GetDistance(Vector2d point)
        {
            Vector2d A = StartPoint;
            Vector2d B = EndPoint;
            Vector2d C = point;

            double a = A.X;
            double b = A.Y;
            double c = B.X;
            double d = B.Y;
            double e = C.X;
            double f = C.Y;

            // A zero-length segment would make i zero below, so it is measured as a single point.
            if (A.IsEqual(B) == true)
            {
                Vector2d vec = new Vector2d(A - C);
                return vec.GetNorm();
            }

            // u is the position of the perpendicular foot along the segment: r equals
            // (point-start)·(end-start) and i is the squared length, so u is 0 at the start and 1
            // at the end.
            double r = -((a - e) * (c - a) + (b - f) * (d - b));
            double i = (c - a) * (c - a) + (d - b) * (d - b);
            double u = r / i;

            // A foot before the start or past the end leaves that endpoint as the nearest point of
            // the segment.
            if (MathEx.IsLessEqual(u, 0) == true)
            {
                Vector2d vec = new Vector2d(A - C);
                return vec.GetNorm();
            }

            if (MathEx.IsGreaterEqual(u, 1) == true)
            {
                Vector2d vec = new Vector2d(B - C);
                return vec.GetNorm();
            }

            // Example: segment (0,0)-(4,0) and point (1,3) give r=4, i=16, u=0.25, foot (1,0) and
            // distance 3.
            Vector2d cross = new Vector2d(a + u * (c - a), b + u * (d - b));
            cross -= C;
            return cross.GetNorm();
        }

        //---------------------------------------------------------
        // 線分のボックスが重なっているか調べる
        //---------------------------------------------------------
        public bool IsOverlap<SideType>(SideType side, bool isTouchOverlap) where SideType : Side2d
        {
            // Only the padded boxes are compared, so true does not mean the segments touch.
            return Box.IsOverlap(side.Box, isTouchOverlap);
        }

        //---------------------------------------------------------
        // 線分上にあるかどうか調べる
        //---------------------------------------------------------
        public bool IsOnSide(Vector2d point)
        {
            // Endpoints are accepted first, so they do not depend on the tolerance of the tests
            // below.
            if (point.IsEqual(StartPoint) == true) return true;
            if (point.IsEqual(EndPoint) == true) return true;

            Vector2d P1 = new Vector2d(point);
            Vector2d P2 = new Vector2d(EndPoint);

            P1 -= StartPoint;
            P2 -= StartPoint;
            // A negative dot product puts the point behind the start, and a longer offset than the
            // segment itself puts it past the end.
            if (MathEx.IsLess(P1.GetInnerProduct(P2), 0) == true) return false;
            if (MathEx.IsGreater(P1.GetNorm(), P2.GetNorm()) == true) return false;

            // Within those bounds the point is on the side only when Area2d.GetArea for start,
            // point and end is zero within MathEx tolerance, meaning the three points are
            // collinear.
            if (MathEx.IsEqual(Area2d.GetArea(StartPoint, point, EndPoint), 0) == true) return true;
            return false;
        }

        //---------------------------------------------------------
        // 線分同士が交差しているか
        //---------------------------------------------------------
        public bool IsCross<SideType>(SideType side, out Vector2d crossPoint, bool isTouchCross) where SideType : Side2d
        {
            // crossPoint stays null on every false return.
            crossPoint = null;
            // Cheap box rejection comes first; isTouchCross only changes this box test, not the
            // exact test below.
            if (this.IsOverlap(side, isTouchCross) == false) return false;

            Vector2d A = StartPoint;
            Vector2d B = EndPoint;
            Vector2d C = side.StartPoint;
            Vector2d D = side.EndPoint;

            double Ax = A.X; double Ay = A.Y;
            double Bx = B.X; double By = B.Y;
            double Cx = C.X; double Cy = C.Y;
            double Dx = D.X; double Dy = D.Y;

            double Aa = this.A;
            double Ab = side.A;
            double Ba = this.B;
            double Bb = side.B;
            double Ca = this.C;
            double Cb = side.C;

            // Ta multiplies the values this line's equation gives at the other segment's two
            // endpoints; a positive product puts both on the same side, so no crossing is
            // possible, and Tb checks the reverse. Products up to 0.05 instead of 0 still pass, so
            // endpoints lying very near a line count as crossing.
            double Ta = (Aa * Cx + Ba * Cy + Ca) * (Aa * Dx + Ba * Dy + Ca);
            double Tb = (Ab * Ax + Bb * Ay + Cb) * (Ab * Bx + Bb * By + Cb);
            if (Ta > 0.05 ||
                Tb > 0.05) return false;

            // 同一直線上(平行)の場合：計算低所
            double dv = Ab * Ba - Aa * Bb;
            // dv is zero for parallel lines, including collinear ones, so overlapping collinear
            // segments report no crossing.
            if (MathEx.IsEqual(dv, 0) == true) return false;

            // Cramer's rule on both line equations. Example: (0,0)-(2,2) normalizes to x-y=0 and
            // (0,2)-(2,0) to x+y-2=0, so dv=-2 and the crossing is (1,1).
            Vector2d cp = new Vector2d((Bb * Ca - Ba * Cb) / dv, -(Ab * Ca - Aa * Cb) / dv);

            crossPoint = cp;

            return true;
        }

        //---------------------------------------------------------
        // 線分同士が直線上でのみ交差しているか
        //---------------------------------------------------------
        public bool IsCrossAsLine<SideType>(SideType side, out Vector2d crossPoint) where SideType : Side2d
        {
            // Unlike IsCross there is no box or side test, so the point may lie outside both
            // segments; only parallel lines return false.
            double Aa = A;
            double Ab = side.A;
            double Ba = B;
            double Bb = side.B;
            double Ca = C;
            double Cb = side.C;

            crossPoint = null;

            // 同一直線上(平行)の場合：計算低所
            double dv = Ab * Ba - Aa * Bb;
            if (MathEx.IsEqual(dv, 0) == true) return false;

            crossPoint = new Vector2d((Bb * Ca - Ba * Cb) / dv, -(Ab * Ca - Aa * Cb) / dv);

            return true;
        }
    }


    //=========================================================
    // ポリ線クラス：２Ｄ
    //=========================================================
    public class PolySide2d<SideType> : List<SideType> where SideType : Side2d, new()
    {
        //=========================================================
        // 変数
        //=========================================================

        // 矩形(ポリ線で形やかこむ最小の矩形)
        public Box2d Box { get; set; }


        //=========================================================
        // コンストラクタ
        //=========================================================
        public PolySide2d()
        {
            // Box must exist before Initialize runs, because Initialize resets it.
            Box = new Box2d();

            // クリアしてボックスをクリアする
            Initialize();
        }

        //=========================================================
        // メソッド
        //=========================================================

        //---------------------------------------------------------
        // アウトラインをクリアする
        //---------------------------------------------------------
        public void Initialize()
        {
            Clear();
            Box.Reset();
        }

        //---------------------------------------------------------
        // 矩形をセットする
        //---------------------------------------------------------
        public void CalcBox()
        {
            // The union uses each side's padded box, so every side's Box must be current before
            // this is called.
            Box.Reset();

            foreach (SideType side in this)
            {
                Box.Update(side.Box);
            }
        }

        //---------------------------------------------------------
        // アウトラインのコピー：PolySide2D<SideType>
        //---------------------------------------------------------
        public void CopyFrom(PolySide2d<SideType> outline)
        {
            // The list is cleared first, so the copy replaces the current sides instead of
            // appending to them.
            Initialize();

            foreach (SideType origSide in outline)
            {
                // Each clone is a new SideType whose CopyFrom copies coordinates and recomputes
                // its values, so the copy shares no side or point with outline.
                SideType cloneSide = new SideType();

                cloneSide.CopyFrom(origSide);

                Add(cloneSide);
                Box.Update(cloneSide.Box);
            }
        }

        //---------------------------------------------------------
        // アウトラインを線分として追加する
        //---------------------------------------------------------
        public void AddOutline(PathFigure outline, double prec)
        {
            int nSeg = outline.Segments.Count;
            if (nSeg <= 0) return;

            // The figure is wrapped in a PathGeometry so WPF can flatten it: tolerance 1.0 is
            // absolute and applies to the unscaled coordinates, before prec, and curves become
            // line and polyline segments.
            PathGeometry geo1 = new PathGeometry();
            geo1.Figures.Add(outline);

            PathGeometry geo2 = geo1.GetFlattenedPathGeometry(1.0, ToleranceType.Absolute); 

            // 展開されたアウトラインごとに
            foreach (PathFigure flattenedFigure in geo2.Figures)
            {
                // すべての線を合成して、のっぺり座標に並べる
                List<Point> pointList = new List<Point>();
                // The start point is followed by the end point of every segment; segment types
                // other than LineSegment and PolyLineSegment add no points.
                pointList.Add(flattenedFigure.StartPoint);

                foreach (PathSegment segment in flattenedFigure.Segments)
                {
                    if (segment is LineSegment)
                    {
                        LineSegment ls = (LineSegment)segment;

                        pointList.Add(ls.Point);
                    }
                    else if (segment is PolyLineSegment)
                    {
                        PolyLineSegment pl = (PolyLineSegment)segment;

                        foreach (Point pl_point in pl.Points)
                        {
                            pointList.Add(pl_point);
                        }
                    }
                }

                // 始点に戻す
                if (flattenedFigure.IsClosed == true) pointList.Add(flattenedFigure.StartPoint);


                //---- 線分リストに追加 -------------------------
                int n = pointList.Count;
                // A closed figure has its start point appended again, so its closing edge also
                // becomes a side: a triangle's 3 points become 4 and give 3 sides. The sides of
                // every flattened figure go into this one chain.
                for (int i = 0; i < n; i++)
                {
                    // Each pair of neighbouring points forms one side, so n points give at most
                    // n-1 sides.
                    if (i + 1 >= n)
                    {
                        break;
                    }

                    SideType side = new SideType();
                    side.StartPoint = new Vector2d(pointList[i]);
                    side.EndPoint = new Vector2d(pointList[i + 1]);
                    // Coordinates are multiplied by prec only after flattening.
                    side.StartPoint = side.StartPoint * prec;
                    side.EndPoint = side.EndPoint * prec;
                    // Sides whose scaled endpoints coincide are dropped, so the chain has no
                    // zero-length sides; the chain can end up empty.
                    if (side.StartPoint.IsEqual(side.EndPoint) == false)
                    {
                        side.CalcCoef();
                        side.CalcBox();

                        Add(side);
                        Box.Update(side.Box);
                    }
                }
            }
        }

        //---------------------------------------------------------
        // 移動
        //---------------------------------------------------------
        public void Shift(Size shift)
        {
            // Each side recomputes its own box while shifting, after which the union is rebuilt
            // from those boxes.
            foreach (SideType side in this)
            {
                side.Shift(shift);
            }

            CalcBox();
        }

        //---------------------------------------------------------
        // 移動
        //---------------------------------------------------------
        public void Shift(Vector2d shift)
        {
            foreach (SideType side in this)
            {
                side.Shift(shift);
            }

            CalcBox();
        }

        //---------------------------------------------------------
        // 矩形と２線分のボックスが重なっているか調べる
        //---------------------------------------------------------
        public bool IsOverlap(SideType side, bool isTouchOverlap)
        {
            // Box-only test, used by PolySides2d.IsInside to skip whole outlines before testing
            // their sides.
            return Box.IsOverlap(side.Box, isTouchOverlap);
        }

        //---------------------------------------------------------
        // 矩形と２線分のボックスが重なっているか調べる
        //---------------------------------------------------------
        public bool IsOverlap(PolySide2d<SideType> outline, bool isTouchOverlap)
        {
            return Box.IsOverlap(outline.Box, isTouchOverlap);
        }

        //---------------------------------------------------------
        // 線分上にあるかどうか調べる
        //---------------------------------------------------------
        public bool IsOnEdge(Vector2d point)
        {
            // Sides are checked in list order and the first one containing the point decides the
            // result.
            foreach (SideType side in this)
            {
                if (side.IsOnSide(point) == true) return true;
            }

            return false;
        }

        //---------------------------------------------------------
        // 最左端（同じ値があった場合は上方向を優先）の点を見つける
        //---------------------------------------------------------
        public Vector2d FindLeftEndPoint()
        {
            // Starts at (+∞, -∞), so the first start point always replaces it, and an empty chain
            // returns that value. Only start points are examined, which in a closed chain covers
            // every vertex. Ties on X keep the greater Y, and the returned vector is a new object
            // not shared with any side.
            Vector2d leftPnt = new Vector2d(double.PositiveInfinity, double.NegativeInfinity);

            foreach (SideType side in this)
            {
                Vector2d pnt = side.StartPoint;

                if (MathEx.IsLess(pnt.X, leftPnt.X) == true)
                {
                    leftPnt.CopyFrom(pnt);
                }
                else if (MathEx.IsEqual(pnt.X, leftPnt.X) == true)
                {
                    if (MathEx.IsGreater(pnt.Y, leftPnt.Y) == true)
                    {
                        leftPnt.CopyFrom(pnt);
                    }
                }
            }

            return leftPnt;
        }

        //---------------------------------------------------------
        // ロジック上の向きを返す(軽計算版) --- 決定が遅い可能性あり
        // 最左端（上方向を優先）である線分の傾きを見る
        //---------------------------------------------------------
        public bool IsRoundCCW()
        {
            // Same search as FindLeftEndPoint, but the index of the winning side is kept as well.
            Vector2d leftPnt = new Vector2d(double.PositiveInfinity, double.NegativeInfinity);
            int nLeftIndex = -1;

            // 左の点と位置を求める
            for (int i = 0; i < this.Count; i++)
            {
                SideType side = this[i];
                Vector2d pnt = side.StartPoint;

                if (MathEx.IsLess(pnt.X, leftPnt.X) == true)
                {
                    leftPnt.CopyFrom(pnt);
                    nLeftIndex = i;
                }
                else if (MathEx.IsEqual(pnt.X, leftPnt.X) == true)
                {
                    if (MathEx.IsGreater(pnt.Y, leftPnt.Y) == true)
                    {
                        leftPnt.CopyFrom(pnt);
                        nLeftIndex = i;
                    }
                }
            }

            //---- 向きを求める ---------------------
            double area = 0;
            // Neighbouring vertices around the leftmost one. Example: sides starting at (0,0),
            // (1,0), (1,1), (0,1) choose (0,1) at index 3, because the X tie keeps the greater Y;
            // prev is index 2 at (1,1), and next is index 4, which wraps to 0 at (0,0).
            int prevIndex = nLeftIndex - 1;
            int nextIndex = nLeftIndex + 1;
            bool prevFirst = true;

            // If every point is collinear, or the list is empty, area stays zero and the outline
            // is treated as clockwise.
            for (int step = 0; step < this.Count; step++)
            {
                //---- はみ出し防止 ------
                if (prevIndex < 0) prevIndex = this.Count - 1;
                if (nextIndex >= Count) nextIndex = 0;

                //---- 面積の算出 --------
                SideType prevSide = this[prevIndex];
                Vector2d prevPnt = prevSide.StartPoint;

                SideType nextSide = this[nextIndex];
                Vector2d nextPnt = nextSide.StartPoint;

                // The sign of this area gives the turning direction at the leftmost vertex; the
                // first nonzero value decides.
                area = Area2d.GetArea(prevPnt, leftPnt, nextPnt);
                if (MathEx.IsEqual(area, 0) == false) break;

                //---- 内積がゼロで線形になっていた場合 ---
                if (prevFirst == true)
                {
                    prevIndex--; // 前方向に移動
                    prevFirst = false;
                }
                else
                {
                    nextIndex++; // 後ろ方向に移動
                    prevFirst = true;
                }
            }

            if (MathEx.IsGreater(area, 0) == true) return true; // 反時計回り
            return false; // 時計回り
        }

        //---------------------------------------------------------
        // 逆方向にながす
        //---------------------------------------------------------
        public void ReverseRoundDir()
        {
            // Both the list order and each side's endpoints are reversed, so each side still ends
            // where the next begins: sides P→Q, Q→R become R→Q, Q→P.
            Reverse();

            foreach (SideType side in this)
            {
                side.Reverse();
            }
        }

		//---------------------------------------------------------
		// 方向を調整する
		//---------------------------------------------------------
		public void AdjustRoundDir(bool ccw)
		{
			// The chain is reversed only on a mismatch, so a second call with the same ccw changes
			// nothing.
			if (IsRoundCCW() != ccw)
			{
				ReverseRoundDir();
			}
		}
    }


    //=========================================================
    // ポリラインズ：２Ｄ
    //=========================================================
    public class PolySides2d<PolySideType, SideType> : List<PolySideType>
        where PolySideType : PolySide2d<SideType>, new()
        where SideType : Side2d, new()
    {
        //=========================================================
        // 変数
        //=========================================================
        public Box2d Box { get; set; } // ポリラインズ


        //=========================================================
        // コンストラクタ
        //=========================================================
        public PolySides2d()
        {
            Box = new Box2d();

            // クリアしてボックスをクリアする
            Initialize();
        }

        //=========================================================
        // メソッド
        //=========================================================
        
        //---------------------------------------------------------
        // アウトラインをクリアする
        //---------------------------------------------------------
        public void Initialize()
        {
            Clear();
            Box.Reset();
        }

        //---------------------------------------------------------
        // 矩形をセットする
        //---------------------------------------------------------
        public void CalcBox()
        {
            // Each outline's Box must be current, because the union is taken from those boxes.
            Box.Reset();
            foreach(PolySide2d <SideType>lines in this)
            {
                Box.Update(lines.Box);
            }
        }

        //---------------------------------------------------------
        // 線分をアウトラインとして追加する
        //---------------------------------------------------------
        public void AddOutline(PathFigure outline, double prec)
        {
            // Each figure becomes one new outline appended at the end, and the union box grows by
            // that outline's box.
            if ( outline.Segments.Count <= 0) return;
            PolySideType outs = new PolySideType();
            outs.AddOutline(outline,prec);
            this.Add(outs);
            Box.Update(outs.Box);

        }
        //---------------------------------------------------------
        // 形状を線分PolySideTypeとして追加する
        //---------------------------------------------------------
        public void AddShape(PathFigureCollection shape, double prec)
        {
            if ( shape.Count <= 0) return ; 
            // Figures are added in collection order, so outline indices used by IsInside and
            // IsOuter follow this order.
            foreach(PathFigure opath in shape)
            {
                AddOutline(opath, prec);
            }
        }
        //---------------------------------------------------------
        // 移動
        //---------------------------------------------------------
        public void Shift(Size shift)
        {
            // Each outline shifts its sides and rebuilds its own box, after which the union is
            // rebuilt.
            foreach (PolySide2d<SideType> side in this)
            {
                side.Shift(shift);
            }
            CalcBox();
        }

        //---------------------------------------------------------
        // 移動
        //---------------------------------------------------------
        public void Shift(Vector2d shift)
        {
            foreach (PolySide2d<SideType> side in this)
            {
                side.Shift(shift);
            }
            CalcBox();
        }

        //---------------------------------------------------------
        // 矩形と形状の線分のボックスが重なっているか調べる
        //---------------------------------------------------------
        public bool IsOverlap(SideType side, bool isTouchOverlap)
        {
            // Only the union box is compared, a coarse filter before testing individual outlines
            // or sides.
            return Box.IsOverlap(side.Box, isTouchOverlap);
        }
        //---------------------------------------------------------
        // 矩形と形状のボックスが重なっているか調べる
        //---------------------------------------------------------
        public bool IsOverlap(PolySide2d<SideType> outline, bool isTouchOverlap)
        {
            return Box.IsOverlap(outline.Box, isTouchOverlap);
        }
        //---------------------------------------------------------
        // 矩形と形状のボックスが重なっているか調べる
        //---------------------------------------------------------
        public bool IsOverlap(PolySides2d<PolySideType, SideType> shape, bool isTouchOverlap)
        {
            return Box.IsOverlap(shape.Box, isTouchOverlap);
        }

        //---------------------------------------------------------
        // 線分上にあるかどうか調べる
        //---------------------------------------------------------
        public bool IsOnEdge(Vector2d point)
        {
            // True as soon as any outline has a side containing the point.
            foreach (PolySideType side in this)
            {
                if (side.IsOnEdge(point) == true) return true;
            }

            return false;
        }

        //---------------------------------------------------------
        // 外郭判定
        //
        // 判定手法：交点を数える。
        //---------------------------------------------------------
        public bool IsInside(Vector2d point, int avoid)
        {
            // The ray ends 2000 left of the union box, so it runs past the left edge of every
            // outline; the union Box must be current.
            double x = Box.MinX;
            x -= 2000;

            // (点から最左端点ではなく、X方向移動した線分を作る)
            SideType line = new SideType();
            line.StartPoint.CopyFrom(point);
            line.EndPoint.CopyFrom(point);
            line.EndPoint.X = x;
            // Both ends move down by 0.5, so crossings are counted at point.Y-0.5. Shift also
            // recomputes the coefficients and box.
            line.Shift(new Vector2d(0, -0.5)); // 点が揃ってしまった場合には下にずらすしかない！(当たり判定に影響なさそうなので無視する)
            line.CalcCoef();
            line.CalcBox();

            // 交点を数えるリスト（リストの添え字に交点のＸ座標を入れ整列している）
            List<double> xList = new List<double>();

            for (int i = 0; i < this.Count; i++)
            {
                // A negative avoid excludes no outline; IsOuter passes an outline's own index so
                // its own edges are not counted.
                if (avoid >= 0 && i == avoid) continue; // 除外対象の場合

                PolySideType rel = (PolySideType)(this[i]);

                // The outline box and then each side box filter candidates before the exact
                // IsCross test.
                if (rel.IsOverlap(line, true) == false) continue; // 矩形にも入っていない場合

                for (int j = 0; j < rel.Count; j++)
                {
                    SideType side = rel[j];

                    if (line.IsOverlap(side, true) == false) continue; // 矩形が重なっていない場合

                    Vector2d crossPoint;
                    if (line.IsCross(side, out crossPoint, true) == false) continue; // 交点が無い場合

                    // リストに X 座標を登録する(X方向リストを昇順で登録する)
                    double x2 = crossPoint.X;
                    int nDataNum = xList.Count;

                    // リストにデータが無い場合：そのまま登録
                    if (nDataNum <= 0) 
                    {
                        xList.Add(x2);
                        continue;
                    }

                    // 交点をＸ座標でソーティングして登録する
                    for (int k = 0; k < nDataNum; k++)
                    {
                        double x3 = xList[k];

                        if (MathEx.IsEqual(x2, x3) == true) break; // すでに同一の x である場合

                        // 途中に入れる場合
                        if (MathEx.IsLess(x2, x3) == true) 
                        {
                            xList.Insert(k,x2);
                            break;
                        }

                        // 後尾まで来てしまった場合：
                        if (k + 1 >= nDataNum)
                        {
                            xList.Add(x2);
                        }
                    }
                }
            }

            // 交点の数が奇数ならば、内部
            if ((xList.Count % 2) <= 0) return false;
            // An odd count means inside. Example: a point inside a square crosses only the
            // square's left edge, giving 1, so inside; a point in a hole within the square crosses
            // the hole's left edge and the square's, giving 2, so outside.
            return true;
        }

        //---------------------------------------------------------
        // 形状に対してアウトラインは外郭になっているか
        //---------------------------------------------------------
        public bool IsOuter(int index)
        {
            // テスト用のアウトラインの作成(最左端の点が内部にある場合は不可能)
            PolySide2d<SideType> outline = this[index];
            // The outline's leftmost point is tested against all other outlines; the outline is
            // outer when that point lies inside an even number of them. An island inside a hole
            // gives 2 and so counts as outer.
            Vector2d pnt = outline.FindLeftEndPoint();

            if (IsInside(pnt, index) == false) return true;
            return false;
        }

        //---------------------------------------------------------
        // アウトラインの方向をチェックして整える
        //---------------------------------------------------------
        public void AdjustRoundDir()
        {
            for (int i = 0; i < this.Count; i++)
            {
                //---- アウトライン ------------
                PolySide2d<SideType> outline = this[i];

                // Reversing a chain moves no point, so reversals made for earlier outlines do not
                // change IsOuter for later ones.
                bool isOuter = IsOuter(i);
                bool isCounterClockWise = outline.IsRoundCCW();

                // Outer outlines are made counterclockwise and holes clockwise, as judged by
                // IsRoundCCW.
                if ((isOuter == true && isCounterClockWise == false) ||
                    (isOuter == false && isCounterClockWise == true))
                {
                    outline.ReverseRoundDir();
                }
            }
        }
    }

    //=========================================================
    // 交点クラス：２Ｄ
    //=========================================================
    public class CrossPoint2d
    {
        //=========================================================
        // 変数
        //=========================================================

        // 交点の座標
        public Vector2d Point { get; set; }

        // 自分の位置
        public int OutlineNo { get; set; }
        public int SideNo { get; set; }

        // 相手の位置
        public int OppOutlineNo { get; set; }
        public int OppSideNo { get; set; }

        // この交点が適用済みか（同じ交点を２回そしない為に必要で保持している）
        public bool IsApplied { get; set; }

        // コンストラクタ
        public CrossPoint2d()
        {
            // Point is created up front because CopyFrom writes into it instead of replacing it.
            Point = new Vector2d();
        }

		public CrossPoint2d(CrossPoint2d crossPoint)
		{
			Point = new Vector2d();
			this.CopyFrom(crossPoint);
		}

        /// <summary>
        /// Coordinates are copied into this object's own Point, so the two records share no vector;
        /// all indices and the IsApplied flag are copied too.
        /// </summary>
        public void CopyFrom<CrossPointType>(CrossPointType crossPoint) where CrossPointType : CrossPoint2d
        {
            Point.CopyFrom(crossPoint.Point);
            OutlineNo = crossPoint.OutlineNo;
            SideNo = crossPoint.SideNo;
            OppOutlineNo = crossPoint.OppOutlineNo;
            OppSideNo = crossPoint.OppSideNo;
            IsApplied = crossPoint.IsApplied;
        }
    }


    //=========================================================
    // 交点リストクラス：２Ｄ
    //=========================================================
    public class CrossPoints2d<CrossPointType> : List<CrossPointType> where CrossPointType : CrossPoint2d, new()
    {
        public CrossPoints2d() : base()
        {
        }

        //---------------------------------------------------------
        // 交点リストに登録されているかチェックする
        //---------------------------------------------------------
        public bool IsRegistered(Vector2d crossPoint)
        {
            // Matching is by position with Vector2d.IsEqual, not by indices or reference.
            foreach(CrossPoint2d cloned in this)
            {
                if (cloned.Point.IsEqual(crossPoint) == true){
                    return true;
                }
            }

            return false;
        }

        //---------------------------------------------------------
        // 先頭を取得する
        //---------------------------------------------------------
        public CrossPointType GetHead()
        {
            // Returns null for an empty list.
            if(Count <= 0) return null;
            return this[0];
        }
        //---------------------------------------------------------
        // 何個目にあるか
        //---------------------------------------------------------
        public int Find(CrossPointType crossPoint)
        {
            for(int i = 0 ; i < Count ; ++i){
                CrossPointType cp = this[i];

                // Returns the first entry at the same position, so entries sharing a position
                // cannot be told apart.
                if(cp.Point.IsEqual(crossPoint.Point))    return i;
            }

            return -1;
        }
        //---------------------------------------------------------
        // 次の交点位置
        //---------------------------------------------------------
        public int FindNext(CrossPointType crossPoint)
        {
            int n = Find(crossPoint);
            if(n < 0)        return -1;
            // The last entry has no successor, so it gives -1 like an entry that is not found.
            if(n >= Count -1) return -1;

            return n+1;
        }
        //---------------------------------------------------------
        // 次の交点を返す
        //---------------------------------------------------------
        public CrossPointType GetNext(CrossPointType crossPoint)
        {
            int n = FindNext(crossPoint);
            // FindNext returns only -1 or a value of at least 1, so this check returns null
            // exactly when there is no next entry.
            if(n <= 0)     return null;

            return this[n];
        }
        //---------------------------------------------------------
        // 処理済みフラグをセット
        //---------------------------------------------------------
        public void SetApplied(CrossPointType crossPoint, bool isApplied)
        {
            for(int i = 0 ; i < Count ; ++i){
                // Every entry at the same position gets the flag, not only the object passed in.
                if(crossPoint.Point.IsEqual(this[i].Point) == true){
                    this[i].IsApplied = isApplied;
                }
            }
        }
        //---------------------------------------------------------
        // 自身リストの末尾にコピーを追加
        //---------------------------------------------------------
        public void AddCopy(CrossPointType crossPoint)
        {
            // A new instance is stored, so later changes to the argument and to the list entry do
            // not affect each other.
            CrossPointType clone = new CrossPointType();
            clone.CopyFrom(crossPoint);

            this.Add(clone);
        }
    }
}
