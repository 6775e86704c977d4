using System;

namespace GraphicProcessor
{
	/// <summary>
	/// Comparisons with one tolerance for the whole geometry kernel. Two values closer than
	/// Tolerance count as equal. The tolerance stays far below the 0.01 that Side2d.CalcBox widens
	/// a flat box by, and below one unit of the ×1000 coordinates the hatching works in.
	/// </summary>
	public static class MathEx
	{
		public const double Tolerance = 1.0e-6;

		public static bool IsEqual(double d1, double d2)
		{
			if (d1 == d2) return true;
			return Math.Abs(d1 - d2) < Tolerance;
		}

		public static bool IsLess(double d1, double d2)
		{
			return d1 < d2 && IsEqual(d1, d2) == false;
		}

		public static bool IsGreater(double d1, double d2)
		{
			return d1 > d2 && IsEqual(d1, d2) == false;
		}

		public static bool IsLessEqual(double d1, double d2)
		{
			return d1 < d2 || IsEqual(d1, d2);
		}

		public static bool IsGreaterEqual(double d1, double d2)
		{
			return d1 > d2 || IsEqual(d1, d2);
		}

		/// <summary>
		/// Returns -1, 0 or 1; a value within the tolerance of zero gives 0.
		/// </summary>
		public static double Sign(double d)
		{
			if (IsEqual(d, 0.0)) return 0.0;
			return d > 0.0 ? 1.0 : -1.0;
		}
	}
}
