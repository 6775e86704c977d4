using System;
using GraphicProcessor;
using Xunit;

namespace Tests
{
    public class GeometryTests
    {
        private static Side2d MakeSide(double x1, double y1, double x2, double y2)
        {
            var side = new Side2d();
            side.StartPoint = new Vector2d(x1, y1);
            side.EndPoint = new Vector2d(x2, y2);
            side.CalcCoef();
            side.CalcBox();
            return side;
        }

        private static PolySide2d<Side2d> MakeOutline(params double[] xy)
        {
            var outline = new PolySide2d<Side2d>();
            int n = xy.Length / 2;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                Side2d side = MakeSide(xy[i * 2], xy[i * 2 + 1], xy[j * 2], xy[j * 2 + 1]);
                outline.Add(side);
                outline.Box.Update(side.Box);
            }
            return outline;
        }

        [Fact]
        public void CrossingSegmentsMeetAtTheirIntersection()
        {
            Vector2d cross;
            Assert.True(MakeSide(0, 0, 4, 4).IsCross(MakeSide(0, 4, 4, 0), out cross, true));
            Assert.Equal(2.0, cross.X, 9);
            Assert.Equal(2.0, cross.Y, 9);

            // A vertical and a horizontal segment: their flat boxes are widened, so they still meet.
            Assert.True(MakeSide(1, -1, 1, 1).IsCross(MakeSide(0, 0, 2, 0), out cross, true));
            Assert.Equal(1.0, cross.X, 9);
            Assert.Equal(0.0, cross.Y, 9);
        }

        [Fact]
        public void SegmentsThatDoNotMeetReportNoCrossing()
        {
            Vector2d cross;
            // Parallel, overlapping boxes.
            Assert.False(MakeSide(0, 0, 4, 4).IsCross(MakeSide(0, 1, 4, 5), out cross, true));
            Assert.Null(cross);
            // The lines meet at (5,5), past the end of the first segment.
            Assert.False(MakeSide(0, 0, 4, 4).IsCross(MakeSide(4, 6, 6, 4), out cross, true));
            // IsCrossAsLine ignores the segment ends.
            Assert.True(MakeSide(0, 0, 4, 4).IsCrossAsLine(MakeSide(4, 6, 6, 4), out cross));
            Assert.Equal(5.0, cross.X, 9);
        }

        [Fact]
        public void DistanceToASegmentIsMeasuredToItsNearestPoint()
        {
            Side2d side = MakeSide(0, 0, 4, 0);
            Assert.Equal(3.0, side.GetDistance(new Vector2d(1, 3)), 9);
            // Beyond an end the distance is to that end.
            Assert.Equal(5.0, side.GetDistance(new Vector2d(7, 4)), 9);
            Assert.Equal(5.0, side.GetDistance(new Vector2d(-3, -4)), 9);
            // A zero-length segment measures to its single point.
            Assert.Equal(5.0, MakeSide(1, 1, 1, 1).GetDistance(new Vector2d(4, 5)), 9);

            Assert.True(side.IsOnSide(new Vector2d(2, 0)));
            Assert.False(side.IsOnSide(new Vector2d(5, 0)));
            Assert.False(side.IsOnSide(new Vector2d(2, 0.5)));
        }

        [Fact]
        public void BoxesOverlapAndMeasureTheirGap()
        {
            var a = new Box2d();
            a.Update(new Vector2d(0, 0));
            a.Update(new Vector2d(1, 1));
            var b = new Box2d();
            b.Update(new Vector2d(3, 3));
            b.Update(new Vector2d(4, 4));
            Assert.Equal(2.0, a.GetDistance(b), 9);
            Assert.False(a.IsOverlap(b, true));

            // Boxes sharing only an edge overlap only when touching counts.
            var c = new Box2d();
            c.Update(new Vector2d(1, 0));
            c.Update(new Vector2d(2, 1));
            Assert.True(a.IsOverlap(c, true));
            Assert.False(a.IsOverlap(c, false));
        }

        [Fact]
        public void MergingAnEmptyBoxLeavesTheBoxAsItWas()
        {
            var box = new Box2d();
            box.Update(new Vector2d(1, 2));
            box.Update(new Vector2d(3, 4));
            box.Update(new Box2d());
            Assert.Equal(1.0, box.MinX);
            Assert.Equal(2.0, box.MinY);
            Assert.Equal(3.0, box.MaxX);
            Assert.Equal(4.0, box.MaxY);

            // An outline with no sides has an empty box; merging it must not make the sum infinite.
            var sum = new Box2d();
            sum.Update(MakeOutline(0, 0, 2, 0, 2, 2).Box);
            sum.Update(new PolySide2d<Side2d>().Box);
            // Flat side boxes are widened by 0.01.
            Assert.Equal(2.01, sum.MaxX, 9);
            Assert.Equal(-0.01, sum.MinY, 9);
        }

        [Fact]
        public void ValuesWithinTheToleranceCompareEqual()
        {
            Assert.True(MathEx.IsEqual(1.0, 1.0 + 1e-9));
            Assert.False(MathEx.IsLess(1.0, 1.0 + 1e-9));
            Assert.False(MathEx.IsGreater(1.0 + 1e-9, 1.0));
            Assert.True(MathEx.IsLessEqual(1.0 + 1e-9, 1.0));
            Assert.True(MathEx.IsLess(1.0, 1.001));
            Assert.Equal(0.0, MathEx.Sign(1e-9));
            Assert.Equal(-1.0, MathEx.Sign(-0.5));
            // The empty box's infinite bounds still compare.
            Assert.True(MathEx.IsLess(5.0, double.PositiveInfinity));
            Assert.True(MathEx.IsEqual(double.PositiveInfinity, double.PositiveInfinity));
        }

        [Fact]
        public void OutlineWindingIsFoundAndReversed()
        {
            // Counter-clockwise with Y up.
            PolySide2d<Side2d> square = MakeOutline(0, 0, 4, 0, 4, 4, 0, 4);
            Assert.True(square.IsRoundCCW());
            Vector2d left = square.FindLeftEndPoint();
            Assert.Equal(0.0, left.X);
            Assert.Equal(4.0, left.Y);

            square.ReverseRoundDir();
            Assert.False(square.IsRoundCCW());
            // The sides still chain: each starts where the one before it ends.
            for (int i = 0; i < square.Count; i++)
            {
                Assert.True(square[i].StartPoint.IsEqual(square[(i + square.Count - 1) % square.Count].EndPoint));
            }

            square.AdjustRoundDir(true);
            Assert.True(square.IsRoundCCW());

            // A flat outline has no winding: it reads as clockwise instead of searching forever.
            var flat = System.Threading.Tasks.Task.Run(() => MakeOutline(0, 0, 1, 0, 2, 0).IsRoundCCW());
            Assert.True(flat.Wait(5000));
            Assert.False(flat.Result);
        }
    }
}
