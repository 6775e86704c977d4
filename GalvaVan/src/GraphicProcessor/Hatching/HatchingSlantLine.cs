/*
 * A hatching line segment that finds where it crosses an outline's sides and collects those points
 * in order along itself. IsCross refines the plain segment test at outline vertices using the
 * neighbouring sides, so a line passing through a corner counts and one that only touches it does
 * not. AddCrossPoint stores the points without duplicates, sorted by distance from StartPoint.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GalvaVan.Graphic;

namespace GraphicProcessor.Hatching
{
	// 斜線用クラス
	[Serializable]
	internal class HatchingSlantLine : Side2d
	{
		// 交差点
		internal List<Vector2d> CrossPoints { get; set; }

		// コンストラクタ
		internal HatchingSlantLine()
		{
			CrossPoints = new List<Vector2d>();
		}

		// 交差判定
		internal bool IsCross(Side2d prevSide, Side2d side, Side2d nextSide, out Vector2d crossPoint)
		{
			// The base test runs first; the checks below apply only when the hit lands on one of
			// the side's end points.
			if(IsCross(side, out crossPoint, false) == false) return false;

			Vector2d sp = StartPoint;
			Vector2d ep = EndPoint;

			Vector2d sp2 = side.StartPoint;
			Vector2d ep2 = side.EndPoint;

			// At the side's start vertex, checks on which side of the line from StartPoint through
			// the vertex the side's other end and the previous side's start lie. The same sign
			// means the outline only touches the line there, while one zero with the other nonzero
			// counts as a crossing.
			if(crossPoint.IsEqual(sp2) == true)
			{
				Vector2d sp0 = prevSide.StartPoint;

				double a1 = Area2d.GetArea(sp, sp2, ep2);
				double a2 = Area2d.GetArea(sp, sp2, sp0);
				double sign1 = MathEx.Sign(a1);
				double sign2 = MathEx.Sign(a2);
				double prod = sign1 * sign2;

				if(MathEx.IsEqual(sign1, 0.0) == true)
				{
					if(MathEx.IsEqual(sign2, 0.0) == false) return true;

					// 自身のベクトル上にある場合はハッチィング面付近なので
					// 厳密に交差してるかどうかは後で処理する
					crossPoint = null;

					return false;
				}

				if(MathEx.IsEqual(sign2, 0.0) == true) return true;
				if(MathEx.IsGreater(prod, 0.0) == true)
				{
					// 交差していない
					crossPoint = null;

					return false;
				}
			}
			else if(crossPoint.IsEqual(ep2) == true)
			{
				// Applies the same test at the end vertex, using the next side's end point.
				Vector2d ep0 = nextSide.EndPoint;

				double a1 = Area2d.GetArea(sp, ep2, sp2);
				double a2 = Area2d.GetArea(sp, ep2, ep0);
				double sign1 = MathEx.Sign(a1);
				double sign2 = MathEx.Sign(a2);
				double prod = sign1 * sign2;

				if(MathEx.IsEqual(sign1, 0.0) == true)
				{
					if(MathEx.IsEqual(sign2, 0.0) == false) return true;

					// 自身のベクトル上にある場合はハッチィング面付近なので
					// 厳密に交差してるかどうかは後で処理する
					crossPoint = null;

					return false;
				}

				if(MathEx.IsEqual(sign2, 0.0) == true) return true;
				if(MathEx.IsGreater(prod, 0.0) == true)
				{
					// 交差していない
					crossPoint = null;

					return false;
				}
			}

			return true;
		}

		// 交点追加
		internal void AddCrossPoint(Vector2d crossPoint)
		{
			int size = CrossPoints.Count;
			if(size <= 0)
			{
				// 交点追加
				CrossPoints.Add(crossPoint);

				return;
			}

			// 重複チェック
			foreach(Vector2d pt in CrossPoints)
			{
				if(pt.IsEqual(crossPoint) == false) continue;

				return;
			}

			// Points stay sorted by distance from StartPoint: with distances 2 and 5 stored, a
			// point at 3 goes in at index 1, and an equal distance goes after the existing point.
			Vector2d lpt = new Vector2d(crossPoint - StartPoint);
			double ld = lpt.GetNorm();

			for(int i = 0; i < size; i++)
			{
				Vector2d pt = CrossPoints[i];

				Vector2d vpt = new Vector2d(pt - StartPoint);

				double d = vpt.GetNorm();
				if(ld >= d) continue;

				CrossPoints.Insert(i, crossPoint);

				return;
			}

			CrossPoints.Add(crossPoint);
		}

		// 値をコピー
		internal void CopyFrom(HatchingSlantLine slantLine)
		{
			// CrossPoints are not copied, so the copy starts with none.
			CopyFrom<HatchingSlantLine>(slantLine);

			// 交点
			CrossPoints.Clear();
		}
	}
}
