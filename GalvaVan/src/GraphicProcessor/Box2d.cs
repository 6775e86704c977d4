/*
 * Axis-aligned bounding box grown point by point: a new or reset box starts inverted (min +∞, max
 * −∞), so the first Update sets all four bounds, and Update(Box2d) merges another box through its
 * two corners. Callers then read it through GetCenter, GetSize, Inflate and the overlap and
 * distance queries. On a box never updated, the center comes out NaN and the size −∞.
 */
using System;

namespace GraphicProcessor
{
	public class Box2d
	{
		private double _minX = 0;
		private double _minY = 0;
		private double _maxX = 0;
		private double _maxY = 0;
        public double MinX { get { return this._minX; } set { this._minX = value; } }
        public double MinY { get { return this._minY; } set { this._minY = value; } }
        public double MaxX { get { return this._maxX; } set { this._maxX = value; } }
        public double MaxY { get { return this._maxY; } set { this._maxY = value; } }

        public Box2d()
		{
            MinX = MinY = Double.PositiveInfinity;
            MaxX = MaxY = Double.NegativeInfinity;
		}

		public void Reset()
		{
            MinX = MinY = Double.PositiveInfinity;
            MaxX = MaxY = Double.NegativeInfinity;
		}

		public void Update(Vector2d v)
		{
			if (MathEx.IsLess(v.X, MinX))
			{
                MinX = v.X;
			}
			if (MathEx.IsLess(v.Y, MinY))
			{
                MinY = v.Y;
			}
			if (MathEx.IsGreater(v.X, MaxX))
			{
                MaxX = v.X;
			}
			if (MathEx.IsGreater(v.Y, MaxY))
			{
                MaxY = v.Y;
			}
		}

		public void Update(Box2d box)
		{
			// An empty (inverted) box adds nothing; merging its ±∞ bounds would make this box infinite.
			if (box.MinX > box.MaxX || box.MinY > box.MaxY) return;
			Update(new Vector2d(box.MinX, box.MinY));
			Update(new Vector2d(box.MaxX, box.MaxY));
		}

		public void Inflate(double d)
		{
            MinX -= d;
            MinY -= d;
            MaxX += d;
            MaxY += d;
		}

		public Vector2d GetCenter()
		{
            return new Vector2d((MinX + MaxX) / 2, (MinY + MaxY) / 2);
		}

		public Vector2d GetSize()
		{
            return new Vector2d(MaxX - MinX, MaxY - MinY);
		}

		public void CopyFrom(Box2d box)
		{
            MinX = box.MinX;
            MaxX = box.MaxX;
            MinY = box.MinY;
            MaxY = box.MaxY;
		}

        private delegate bool IsGreater(double d1, double d2);

		/// <summary>
		/// Boxes are apart when one lies wholly past the other on any axis; the flag picks the
		/// separation test, IsGreater when boxes that only share an edge should still count as
		/// overlapping, IsGreaterEqual when they should not.
		/// </summary>
		public bool IsOverlap(Box2d box, bool isTouchOverlap)
		{
			bool result = true;
			IsGreater fCompLeft;
			if (isTouchOverlap == true)
			{
				fCompLeft = new IsGreater(MathEx.IsGreater);
			}
			else
			{
				fCompLeft = new IsGreater(MathEx.IsGreaterEqual);
			}

            if(fCompLeft(box.MinX, MaxX) || fCompLeft(MinX, box.MaxX) || fCompLeft(box.MinY, MaxY) || fCompLeft(MinY, box.MaxY))
            {
                return false;
            }

			return result;
		}

		/// <summary>
		/// Each axis gap is the larger of its two one-sided gaps, and the result is the larger axis
		/// gap, negative when the boxes overlap; e.g. this [0,2]x[0,2] and box [5,6]x[1,3] give dx
		/// = max(3, −6) = 3, dy = max(−1, −3) = −1, so the result is 3.
		/// </summary>
		public double GetDistance(Box2d box)
		{
            double dx1 = box.MinX - MaxX;
            double dx2 = MinX - box.MaxX;
            double dy1 = box.MinY - MaxY;
            double dy2 = MinY - box.MaxY;
            dx1 = Math.Max(dx1, dx2);
            dy1 = Math.Max(dy1, dy2);

			return Math.Max(dx1, dy1);
		}
	}
}
