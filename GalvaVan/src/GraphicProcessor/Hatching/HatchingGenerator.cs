/*
 * Generates straight hatch lines that fill a set of path figures. The figures are scaled up by
 * Prec, their bounding box is inflated, and a base slanted line is placed at a box corner for the
 * folded angle. GeneratePath then shifts copies of that line by AxisLineSpacing times an index
 * until a copy leaves the box. Each copy is intersected with every shape side, and the crossings
 * are paired into segments and scaled back down. Box, BaseSlantLine, SlantLine and FoldedAngle are
 * shared fields, so MakeShapeBox, MakeBaseSlantLine and the per-index steps must run in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GraphicProcessor.Hatching
{
    /// <summary>
    /// ハッチングパスジェネレータ
    /// 入力されたパスに対してハッチングパスを生成する。
    /// </summary>
    public class HatchingGenerator
    {
        /// <summary>
        /// Scale factor for the working coordinates: shapes and spacing are multiplied by it, and
        /// output points are divided by it again.
        /// </summary>
        internal const double Prec = 1000.0;

        #region フィールド

        /// <summary>
        /// Holds the scaled input figures; cleared by Initialize at the start of each GeneratePath
        /// call.
        /// </summary>
        private HatchingShape Shape;                            //対象図形
        private Box2d Box;                                      //入力パスを囲むBOX
        private HatchingSlantLine BaseSlantLine;                //斜線計算基線
        private HatchingSlantLine SlantLine;                    //出力斜線
        private List<Line> HatchPath;                           //ハッチングパス
        private double FoldedAngle;                             //計算用に折り返した斜線の角度
        #endregion

        #region プロパティ

        /// <summary>
        /// 斜線の角度
        /// ±45度から上下45度で斜線の方向が変わる。
        /// </summary>
        public double SlantAngle { get; set; }

        /// <summary>
        /// 斜線の間隔
        /// </summary>
        public double LineSpacing { get; set; }

        /// <summary>
        /// 斜線ごとのX軸のオフセット
        /// </summary>
        internal Vector2d AxisLineSpacing { get; set; }

        #endregion

        public HatchingGenerator()
        {
            Shape = new HatchingShape();
            Box = new Box2d();

            BaseSlantLine = new HatchingSlantLine();
            SlantLine = new HatchingSlantLine();

            HatchPath = new List<Line>();
        }

        
        /// <summary>
        /// 対象図形を囲むボックスを算出する
        /// ボックスを50ミクロン外側に拡大する
        /// </summary>
        private void MakeShapeBox()
        {
            Box.CopyFrom(Shape.Box);
            Box.Inflate(50.0);
        }

        /// <summary>
        /// 斜線の基準となる線分と斜線の間隔を算出する
        /// </summary>
        private void MakeBaseSlantLine()
        {
            // The sign is flipped and the result folded into the range -90 to 90. Example: 135
            // becomes -135, then -135 + 180 = 45. The folded value is kept in FoldedAngle;
            // SlantAngle stays as set, so a later call folds the same angle again instead of
            // negating it a second time.
            double angle = -SlantAngle;
            while (angle > 90.0)
            {
                angle = angle - 180.0;
            }
            while (angle < -90.0)
            {
                angle = angle + 180.0;
            }
            FoldedAngle = angle;

            //ボックスの左端下から斜線の方向に計算する
            double MinX = Box.MinX;
            double MaxX = Box.MaxX;
            double MinY = Box.MinY;
            double MaxY = Box.MaxY;
            // Degrees to radians, the factor being pi / 180.
            double AngleRad = angle * 0.017453292519943295;

            double OffsetX = 0.0;
            double OffsetY = 0.0;

            // Offset is the run of a slanted line across the box. At 60 degrees with a box height
            // of 1000: OffsetX = 1000 / tan 60 ≈ 577. At 30 degrees with a width of 1000: OffsetY
            // = 1000 * tan 30 ≈ 577. At exactly 0 or 90 degrees no offset is needed.
            if (MathEx.IsEqual(angle, 0.0))
            {
                OffsetY = 0.0;
            }
            else if (MathEx.IsGreaterEqual(Math.Abs(angle), 90.0))
            {
                OffsetX = 0.0;
            }
            else if (MathEx.IsGreaterEqual(Math.Abs(angle), 45.0))
            {
                OffsetX = (MaxY - MinY) / Math.Tan(Math.Abs(AngleRad));
            }
            else
            {
                OffsetY = (MaxX - MinX) * Math.Tan(Math.Abs(AngleRad));
            }

            //斜線の基準となる線分を作成
            Vector2d BaseStart;
            Vector2d BaseEnd;
            // The base line passes through one box corner and reaches back outside the box by the
            // offset. Shifting it along the positive step direction then sweeps the whole box.
            // Steep lines step to the right; shallow lines step upward.
            if (MathEx.IsGreaterEqual(angle, 45.0))
            {
                BaseStart = new Vector2d(MinX - OffsetX, MinY);
                BaseEnd = new Vector2d(MinX, MaxY);
            }
            else if (MathEx.IsLessEqual(angle, -45.0))
            {
                BaseStart = new Vector2d(MinX, MinY);
                BaseEnd = new Vector2d(MinX - OffsetX, MaxY);
            }
            else if (MathEx.IsGreaterEqual(angle, 0.0))
            {
                BaseStart = new Vector2d(MinX, MinY - OffsetY);
                BaseEnd = new Vector2d(MaxX, MinY);
            }
            else
            {
                BaseStart = new Vector2d(MaxX, MinY - OffsetY);
                BaseEnd = new Vector2d(MinX, MinY);
            }

            BaseSlantLine.StartPoint = BaseStart;
            BaseSlantLine.EndPoint = BaseEnd;

            //斜線の間隔を更新
            double TurnCoefficient = LineSpacing * Prec;
            double AxisSpacingX = 0.0;
            double AxisSpacingY = 0.0;
            // The perpendicular spacing becomes a step along one axis. For steep lines the X step
            // is spacing / sin; for shallow lines the Y step is spacing / cos. With a spacing of 1
            // (1000 scaled) at 60 degrees, the X step is 1000 / 0.866 ≈ 1155.
            if (MathEx.IsGreaterEqual(Math.Abs(angle), 45.0))
            {
                AxisSpacingX = TurnCoefficient / Math.Sin(Math.Abs(AngleRad));
                AxisSpacingY = 0.0;
            }
            else
            {
                AxisSpacingX = 0.0;
                AxisSpacingY = TurnCoefficient / Math.Cos(Math.Abs(AngleRad));
            }

            AxisLineSpacing = new Vector2d(AxisSpacingX, AxisSpacingY);
        }

        /// <summary>
        /// 基準斜線の影響線分作成
        /// 指定された回数分オフセットした線分を作成
        /// Indexは基準斜線の開始端または終端と右上あるいは左上斜線のいずれかで最初に交差する斜線が０となる
        /// </summary>
        /// <param name="index">基準斜線からのオフセット回数</param>
        /// <returns>戻りがTrueの場合は図形の対象領域外</returns>
        private bool MakeSlantLine(int index)
        {
            // SlantLine is reused for every index, so it is reset and copied from the base line
            // each time.
            SlantLine.Initialize();
            SlantLine.CopyFrom(BaseSlantLine);

            // Index 0 is the base line itself. Index 3 with a step of (1155, 0) moves the line by
            // (3465, 0).
            Vector2d Moving = AxisLineSpacing * index;

            SlantLine.Shift(Moving);    //線分をシフト

            Vector2d Start = SlantLine.StartPoint;
            Vector2d End = SlantLine.EndPoint;

            //線分端点が図形を囲むボックスの範囲外にある場合は作成終了
            if (MathEx.IsGreaterEqual(FoldedAngle, 45.0))
            {
                if (MathEx.IsGreaterEqual(Start.X, Box.MaxX))
                {
                    return true;
                }
            }
            else if (MathEx.IsLessEqual(FoldedAngle, -45.0))
            {
                if (MathEx.IsGreaterEqual(End.X, Box.MaxX))
                {
                    return true;
                }
            }
            else
            {
                if (MathEx.IsGreaterEqual(Start.Y, Box.MaxY))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 図形リスト対して交点を計算し、斜線の交点リストに追加
        /// </summary>
        private void EnumCrossPoint()
        {
            int ShapeCount = Shape.Count;
            for (int ShapeLoop = 0; ShapeLoop < ShapeCount; ++ShapeLoop)
            {
                PolySide2d<Side2d> Shap = Shape[ShapeLoop];

                //線分と図形が交差していない場合は計算対象外
                if (Shap.IsOverlap(SlantLine, false) == false)
                {
                    continue;
                }

                //交点探索
                int SideCount = Shap.Count;
                for (int SideLoop = 0; SideLoop < SideCount; ++SideLoop)
                {
                    Side2d Now = Shap[SideLoop];

                    // Neighbouring sides are passed along with each side. The indices wrap, so
                    // side 0 gets the last side as Before and the last side gets side 0 as After.
                    int BeforeIndex = SideLoop - 1;
                    if (BeforeIndex < 0)
                    {
                        BeforeIndex = SideCount - 1;
                    }
                    Side2d Before = Shap[BeforeIndex];

                    int AfterIndex = SideLoop + 1;
                    if (AfterIndex >= SideCount)
                    {
                        AfterIndex = 0;
                    }
                    Side2d After = Shap[AfterIndex];

                    Vector2d Cross;
                    if (SlantLine.IsCross(Before, Now, After, out Cross))
                    {
                        SlantLine.AddCrossPoint(Cross);
                    }
                }
            }
        }

        /// <summary>
        /// 斜線線分を交点リストの座標でトリミングしてハッチングパスを生成する。
        /// </summary>
        private void TrimSlantLine()
        {
            int CrossPointCount = SlantLine.CrossPoints.Count;

            // With fewer than two crossings there is no inside span, and the line adds nothing.
            if (CrossPointCount < 2)
            {
                return;
            }

            // Crossings are taken in pairs (0-1, 2-3, ...), each pair being one span inside the
            // shapes. An odd last crossing is dropped.
            for (int Index = 0; Index < CrossPointCount; Index = Index + 2)
            {
                if ((Index + 1) >= CrossPointCount)
                {
                    return;
                }

                // Divides by Prec to return from the scaled working coordinates to source units.
                Vector2d TrimPoint1 = new Vector2d(SlantLine.CrossPoints[Index] / Prec);
                Vector2d TrimPoint2 = new Vector2d(SlantLine.CrossPoints[Index + 1] / Prec);

                Point Start = new Point(TrimPoint1.X, TrimPoint1.Y);
                Point End = new Point(TrimPoint2.X, TrimPoint2.Y);

                Line TrimLine = new Line();
                TrimLine.X1 = Start.X;
                TrimLine.Y1 = Start.Y;
                TrimLine.X2 = End.X;
                TrimLine.Y2 = End.Y;

                HatchPath.Add(TrimLine);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            Shape.Initialize();
        }

        /// <summary>
        /// ハッチングパスを生成
        /// </summary>
        /// <param name="sourceShape">入力バス</param>
        /// <param name="hatchPath">出力ハッチングパス</param>
        /// <returns></returns>
        public bool GeneratePath(PathFigureCollection sourceShape, out PathFigureCollection hatchPath)
        {
            //対象図形を座標を計算しやすい様に拡大して格納
            // The shapes of an earlier call are cleared first so they are not hatched again.
            Initialize();
            Shape.AddShape(sourceShape, HatchingGenerator.Prec);
            // Each call returns a new collection and empties the internal segment list.
            hatchPath = new PathFigureCollection();
            HatchPath.Clear();
            MakeShapeBox();

            MakeBaseSlantLine();

            // The loop only ends once a shifted line passes the box, which needs a positive
            // LineSpacing so that each step moves the line.
            int Loop = 0;
            while (true)
            {
                if (MakeSlantLine(Loop))
                {
                    break;
                }
                EnumCrossPoint();
                TrimSlantLine();

                ++Loop;
            }

            // Each collected Line is used only as a holder of two points and becomes one open
            // PathFigure with a single LineSegment.
            foreach (Line ln in HatchPath)
            {
                PathFigure Ln = new PathFigure();
                LineSegment Seg = new LineSegment();
                Ln.IsClosed = false;
                Ln.StartPoint = new Point(ln.X1, ln.Y1);
                Seg.Point = new Point(ln.X2, ln.Y2);
                Ln.Segments.Add(Seg);
                hatchPath.Add(Ln);
            }

            // The return value is true on every path that reaches here.
            return true;
        }


    }
}
