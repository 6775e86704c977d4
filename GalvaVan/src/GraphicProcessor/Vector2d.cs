/*
 * Mutable 2D vector of doubles, convertible to and from WPF Point and adjustable by Size.
 * Operators return new instances and work component-wise, so * and / between two vectors are not
 * dot products; GetInnerProduct gives the dot product. Normalize, CopyFrom and Exchange change the
 * instance in place, so every reference to it sees the change.
 */
using System;
using System.Windows;

namespace GraphicProcessor
{
	public class Vector2d
	{
		public double X { get; set; }

		public double Y { get; set; }

		public Vector2d()
		{
			X = 0;
			Y = 0;
		}

		public Vector2d(double x, double y)
		{
			X = x;
			Y = y;
		}

		public Vector2d(int x, int y)
		{
			X = x;
			Y = y;
		}

		public Vector2d(Vector2d v)
		{
			X = v.X;
			Y = v.Y;
		}

		public Vector2d(Point point)
		{
			X = point.X;
			Y = point.Y;
		}

		public static Vector2d operator -(Vector2d v)
		{
			return new Vector2d(-v.X, -v.Y);
		}

		public static Vector2d operator +(Vector2d v1, Vector2d v2)
		{
			return new Vector2d(v1.X + v2.X, v1.Y + v2.Y);
		}

		public static Vector2d operator +(Vector2d v, Size size)
		{
			return new Vector2d(v.X + size.Width, v.Y + size.Height);
		}

		public static Vector2d operator -(Vector2d v1, Vector2d v2)
		{
			return new Vector2d(v1.X - v2.X, v1.Y - v2.Y);
		}

		public static Vector2d operator -(Vector2d v, Size size)
		{
			return new Vector2d(v.X - size.Width, v.Y - size.Height);
		}

		public static Vector2d operator *(Vector2d v1, Vector2d v2)
		{
			return new Vector2d(v1.X * v2.X, v1.Y * v2.Y);
		}

		public static Vector2d operator *(Vector2d v, Size size)
		{
			return new Vector2d(v.X * size.Width, v.Y * size.Height);
		}

		public static Vector2d operator *(Vector2d v, double d)
		{
			return new Vector2d(v.X * d, v.Y * d);
		}

		public static Vector2d operator /(Vector2d v1, Vector2d v2)
		{
			return new Vector2d(v1.X / v2.X, v1.Y / v2.Y);
		}

		public static Vector2d operator /(Vector2d v, Size size)
		{
			return new Vector2d(v.X / size.Width, v.Y / size.Height);
		}

		public static Vector2d operator /(Vector2d v, double d)
		{
			return new Vector2d(v.X / d, v.Y / d);
		}

		public double GetNorm()
		{
			return Math.Sqrt(X * X + Y * Y);
		}

		/// <summary>
		/// A zero vector is left as is instead of becoming NaN.
		/// </summary>
		public void Normalize()
		{
			double norm = GetNorm();
			if (norm != 0)
			{
				X /= norm;
				Y /= norm;
			}
		}

		public double GetInnerProduct(Vector2d v)
		{
			return X * v.X + Y * v.Y;
		}

		/// <summary>
		/// Unsigned angle in radians, 0 to π, from the dot product of normalized copies; t is
		/// clamped because rounding can push it slightly past ±1, where Acos returns NaN. A zero
		/// vector gives π/2, since its dot product is 0.
		/// </summary>
		public double GetAngle(Vector2d v)
		{
			Vector2d a = new Vector2d(this);
			a.Normalize();
			Vector2d b = new Vector2d(v);
			b.Normalize();
			double t = a.GetInnerProduct(b);
			if (t > 1)
			{
				t = 1;
			}
			else if (t < -1)
			{
				t = -1;
			}
			return Math.Acos(t);
		}

		/// <summary>
		/// Rotates 90° counter-clockwise: (1,0) becomes (0,1); the right normal gives (0,−1).
		/// </summary>
		public Vector2d GetLeftNormVector()
		{
			return new Vector2d(-Y, X);
		}

		public Vector2d GetRightNormVector()
		{
			return new Vector2d(Y, -X);
		}

		/// <summary>
		/// Counter-clockwise rotation by angle radians into a new vector; (1,0) by π/2 gives about
		/// (0,1).
		/// </summary>
		public Vector2d Rotate(double angle)
		{
			double s = Math.Sin(angle);
			double c = Math.Cos(angle);

			return new Vector2d(X * c - Y * s, X * s + Y * c);
		}

		/// <summary>
		/// == is not overloaded for this class, so it compares references; this compares the
		/// components through MathEx.
		/// </summary>
		public bool IsEqual(Vector2d v)
		{
			return MathEx.IsEqual(X, v.X) && MathEx.IsEqual(Y, v.Y);
		}

		public void CopyFrom(Vector2d v)
		{
			X = v.X;
			Y = v.Y;
		}

		/// <summary>
		/// This takes v's values, and the caller's variable is pointed at a new copy of the old
		/// values, so the object v referred to before is left unchanged.
		/// </summary>
		public void Exchange(ref Vector2d v)
		{
			Vector2d a = new Vector2d(this);
			X = v.X;
			Y = v.Y;
			v = a;
		}

        public Point GetPoint()
        {
            return new Point(X, Y);
        }
	}
}
