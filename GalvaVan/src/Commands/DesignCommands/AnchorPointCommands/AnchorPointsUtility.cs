/*
 * Edits the XML of curve graphics: a CurveGraphic element holds Curves children, each with an
 * IsClosed attribute and an ordered run of AnchorPoints children whose position and two handles
 * are read and written through XElementUtility. The methods insert candidate anchors, join two
 * open curve ends into one curve, close a curve by repeating its first anchor, and merge one
 * graphic's curves into another, keeping the graphic's AnchorList in step with the XML. Predicates
 * decide whether the insert, open/close and join commands can run for the current anchor
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalvaVan.Utilities;
using System.Xml.Linq;
using System.Windows;
using GalvaVan.Graphic.PathDesginer;
using System.Xml.XPath;
using GalvaVan.Graphic;
using GalvaVan.ViewModel;
using GalvaVan.Adorners;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
	/// <summary>
	/// アンカーポイントで利用する関数をまとめたクラスです。
	/// Graphic.PathDesigner.PathEditorUtilityからMOVEファンクション、Utilityファンクション、パス作成時にMOVEするファンクションを除いています。
	/// 開閉属性、座標、アンカーの追加もこのファンクションクラスで行っています。
	/// </summary>
	internal static class AnchorPointsUtility
	{
		#region 定数

		/// <summary>
		/// XML names shared by the helpers: the curve's closed flag, the anchor element name, and
		/// the child element that marks an insertion candidate.
		/// </summary>
		private static string CLOSED = "IsClosed";

		private static string ANCHORS = "AnchorPoints";

		private static string TARGET = "TargetPoint";
		#endregion

		#region メソッド

		//操作後はかならずグラフィックを更新しないと描画が潰れる。
		public static void UpdateGraphic(Graphic.CurveGraphic graphic)
		{
			graphic.exp.UpdateTarget();
			graphic.SetGeometryBounds(true);
			graphic.GenerateGraphicRender();
		}

		/// <summary>
		/// Looks through the other Curves of the same graphic for an end anchor (first or last
		/// child) at anchor's position and returns the first hit. It returns null when anchor lacks
		/// two ancestors, when the graphic has only one curve, or when nothing matches. The
		/// anchor's own curve is skipped.
		/// </summary>
		public static XElement SearchSamePoint(XElement anchor)
		{
			XElement result = null;
			if ((!XElementUtility.IsExistParent(anchor)) || (!XElementUtility.IsExistParentParent(anchor)))
			{
				return null;
			}
			XElement element = anchor.Parent;
			XElement graph = anchor.Parent.Parent;
			var curves = graph.Elements("Curves");
			if (curves.Count() == 1) return null;
			foreach (var crv in curves)
			{
				if (crv != element)
				{
					XElement front = crv.FirstNode as XElement;
					XElement back = crv.LastNode as XElement;

					if (XElementUtility.IsSamePositon(anchor, front))
					{
						result = front;
						break;
					}
					if (XElementUtility.IsSamePositon(anchor, back))
					{
						result = back;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The graphic's adorner must be a CurveAdorner; otherwise the cast yields null and the
		/// call throws.
		/// </summary>
		public static int GetAnchorIndex(XElement x, CurveGraphic graphic)
		{
			var ador = graphic.adorner as CurveAdorner;
			return ador.GetAnchorIndex(x);
		}

		/// <summary>
		/// アンカーを複製した属性のみのCurveエレメントを生成
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static XElement CreateCurveElement(XElement x, bool isClosed)
		{
			// Deep-copies x with its attributes, writes the flag through the copy's IsClosed
			// attribute, then drops all child nodes, giving an empty curve shell.
			XElement root = new XElement(x);
			XElementUtility.SetAttribute(root.Attribute("IsClosed"), isClosed);
			root.RemoveNodes();
			return root;
		}

		/// <summary>
		/// アンカーを複製してエッジ属性のみ変化させたエレメント
		/// </summary>
		/// <param name="x"></param>
		/// <param name="isFront"></param>
		/// <returns></returns>
		public static XElement CreateEdgeElement(XElement x, bool isFront)
		{
			// Copy of x with the handle selected by isFront set to (0,0); the position and the
			// other handle are kept.
			XElement edge = new XElement(x);
			XElementUtility.SetXCurveControlPoint(edge, isFront, new Point(0, 0));
			return edge;
		}

		public static XElement CreateBindingElement(XElement x)
		{
			Point p = new Point(0, 0);
			XElement bind = new XElement(x);
			XElementUtility.SetXCurveControlPoint(bind, true, p);
			XElementUtility.SetXCurveControlPoint(bind, false, p);
			return bind;
		}

		/// <summary>
		/// Returns the first anchor in AnchorList that has a TargetPoint child (the candidate that
		/// InsertAnchorPoint consumes), or null if there is none.
		/// </summary>
		public static XElement GetTargetAnchor(CurveGraphic graphic)
		{
			List<XElement> list = new List<XElement>(graphic.AnchorList.Where
			(
				x => x.Elements(TARGET).Count() > 0)
			);
			if (list.Count > 0)
			{
				return list.First();
			}
			return null;
		}

		/// <summary>
		/// セグメントアンカーか指定
		/// </summary>
		/// <param name="anchor"></param>
		/// <returns></returns>
		public static bool IsSegmentAnchor(XElement anchor)
		{
			// An anchor with siblings on both sides is interior to its curve; the first or last
			// anchor counts as an end.
			if (anchor.PreviousNode == null || anchor.NextNode == null) return false;
			return true;
		}

		/// <summary>
		/// カーブグラフィックか指定
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static bool IsCurveGraphic(XElement xml)
		{
			bool result = false;
			if (xml.Name.LocalName == "CurveGraphic") result = true;
			return result;

		}

		/// <summary>
		/// カーブが閉なら真
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static bool IsClosedCurve(XElement xml)
		{
			// Reads IsClosed from the anchor's parent curve; an anchor with no parent is treated
			// as open.
			if (false == XElementUtility.IsExistParent(xml)) return false;
			return XElementUtility.XParserBool(xml.Parent, "IsClosed");
		}

		/// <summary>
		/// 2つのアンカーでくっつける関数
		/// カーブとカーブをつなげる関数
		/// </summary>
		public static void CreateJoint(CurveGraphic graphic, CurveAdorner adorner, int frontindex, int backindex, bool isCurve)
		{
			// The first selected anchor is one side of the joint. With a single selection, the
			// partner is the matching end of another curve found by SearchSamePoint; otherwise it
			// is the second selection.
			XElement front = CurveGraphic.SelectAnchorList[0].DataContext as XElement;
			XElement back;
			if (CurveGraphic.SelectAnchorList.Count == 1) back = SearchSamePoint(front);
			else back = CurveGraphic.SelectAnchorList[1].DataContext as XElement;
			// Indices come from the adorner when there is one, else from the passed numbers, and
			// the lower index becomes f. For example, a1=7 and a2=2 make back the front end of the
			// joined curve.
			int a1 = adorner == null ? frontindex : adorner.GetAnchorIndex(front);
			int a2 = adorner == null ? backindex : adorner.GetAnchorIndex(back);
			XElement f, b;
			if (a1 < a2) { f = front; b = back; }
			else { f = back; b = front; }
			if (!XElementUtility.IsExistParent(f) || !XElementUtility.IsExistParent(b)) return;
			XElement frontCrv = f.Parent;
			XElement backCrv = b.Parent;
			// The new curve goes into the graphic element that owned the front curve.
			XElement targetGraph = frontCrv.Parent;
			XElement currCrv = CreateJointCurve(f, b, frontCrv, backCrv, isCurve);
			// Old anchors leave AnchorList before their curves are emptied and removed, and the
			// new curve's anchors are added afterwards, so the list keeps matching the XML.
			foreach (var anchor in frontCrv.Elements(ANCHORS))
			{
				graphic.AnchorList.Remove(anchor);
			}
			foreach (var anchor in backCrv.Elements(ANCHORS))
			{
				graphic.AnchorList.Remove(anchor);
			}
			frontCrv.RemoveNodes();
			frontCrv.Remove();
			backCrv.RemoveNodes();
			backCrv.Remove();
			targetGraph.Add(currCrv);
			foreach (var anchor in currCrv.Elements(ANCHORS))
			{
				graphic.AnchorList.Add(anchor);
			}
		}

		/// <summary>
		/// ジョイントでカーブを作成
		/// </summary>
		/// <param name="front">繋げる2つのアンカーのうち先の要素</param>
		/// <param name="back">繋げる2つのアンカーのうち後ろの要素</param>
		/// <param name="frontCrv">繋げる要素</param>
		/// <param name="backCrv"></param>
		/// <param name="isCurve">ベジエ属性</param>
		/// <returns></returns>
		public static XElement CreateJointCurve(XElement front, XElement back,
			XElement frontCrv, XElement backCrv, bool isCurve)
		{

			// Starts from an open, empty copy of frontCrv's attributes.
			XElement crv = CreateCurveElement(frontCrv, false);
			// Anchors are laid out so that front comes last. If front ends its curve, its
			// predecessors go in order; if it starts it, the following anchors are reversed with
			// their handles swapped. For example, curve A,B,C with front = A gives C,B and then
			// A's copy. Because these nodes still have a parent, XContainer.Add inserts copies of
			// them.
			if (front == frontCrv.LastNode)
			{
				var n1 = front.NodesBeforeSelf() as IEnumerable<XNode>;
				crv.Add(n1);
			}
			else
			{
				var mn1 = ReverseAnchor(front.NodesAfterSelf());
				crv.Add(mn1);
			}
			XElement f1 = new XElement(front);
			XElement b1 = null;
			crv.Add(f1);
			// When CreateJoint found back by position from a single selection, the two share a
			// spot, so only front's copy is added.
			if (CurveGraphic.SelectAnchorList.Count != 1)
			{
				b1 = new XElement(back);
				crv.Add(b1);
			}
			// The rest of back's curve follows in mirror fashion: if back ends its curve, its
			// predecessors are reversed; otherwise its successors go in order.
			if (back == backCrv.LastNode)
			{
				var n = ReverseAnchor(back.NodesBeforeSelf());
				crv.Add(n);
			}
			else
			{
				var n2 = back.NodesAfterSelf() as IEnumerable<XNode>;
				crv.Add(n2);
			}
			// For curved joints, each joint anchor gets mirrored handles computed from its new
			// neighbours inside crv.
			if (isCurve)
			{
				CreateCurveHandle(f1);
				if (b1 != null) CreateCurveHandle(b1);
			}
			return crv;
		}
		/// <summary>
		/// Sets x's handles from the positions of its previous and next siblings using
		/// BezierUtilty.HandleP. One handle takes the result and the other its negation, for
		/// example (3,-1) and (-3,1). x needs a sibling on each side.
		/// </summary>
		public static void CreateCurveHandle(XElement x)
		{
			Point front = XElementUtility.GetXElementTopLeft(x.PreviousNode as XElement);
			Point back = XElementUtility.GetXElementTopLeft(x.NextNode as XElement);
			Point fh = BezierUtilty.HandleP(front, back);
			XElementUtility.SetXCurveControlPoint(x, true, fh);
			Point bh = new Point(-fh.X, -fh.Y);
			XElementUtility.SetXCurveControlPoint(x, false, bh);
		}


		/// <summary>
		/// Returns the nodes as elements in reverse order and swaps each anchor's two handles in
		/// place, so the elements themselves are changed, not copies.
		/// </summary>
		public static List<XElement> ReverseAnchor(IEnumerable<XNode> nodes)
		{
			List<XElement> reverse = new List<XElement>();
			foreach (XNode node in nodes)
			{
				reverse.Add(node as XElement);
			}
			reverse.Reverse();
			foreach (XElement anchor in reverse)
			{
				Point front = XElementUtility.GetXCurveControlPoint(anchor, true);
				Point back = XElementUtility.GetXCurveControlPoint(anchor, false);
				XElementUtility.SetXCurveControlPoint(anchor, true, back);
				XElementUtility.SetXCurveControlPoint(anchor, false, front);
			}
			return reverse;
		}

		/// <summary>
		/// 端点作成
		/// </summary>
		/// <param name="graphic"></param>
		/// <param name="curve"></param>
		/// <param name="isCurve"></param>
		public static void CloseAnchorPoint(CurveGraphic graphic, XElement curve, bool isCurve)
		{
			// Appends a copy of the first anchor with zeroed handles as the closing end and
			// registers it in AnchorList.
			XElement end = CreateEndAnchor(curve);
			curve.Add(end);
			graphic.AnchorList.Add(end);
			// For curves, the first anchor's second handle and the end's first handle are set to
			// opposite vectors, taken from the anchor after the first and the anchor before the
			// new end; those two neighbours then get their own handles recomputed.
			if (isCurve)
			{
				XElement front = curve.Elements(ANCHORS).First();
				XElement next = front.NextNode as XElement;
				XElement last = curve.Elements(ANCHORS).Last().PreviousNode as XElement;
				Point tN = XElementUtility.GetXElementTopLeft(next);
				Point tl = XElementUtility.GetXElementTopLeft(last);
				Point handle = BezierUtilty.HandleP(tN, tl);
				XElementUtility.SetXCurveControlPoint(front, false, handle);
				handle = new Point(-handle.X, -handle.Y);
				XElementUtility.SetXCurveControlPoint(end, true, handle);
				CreateCurveHandle(curve.Elements(ANCHORS).First().NextNode as XElement);
				CreateCurveHandle(curve.Elements(ANCHORS).Last().PreviousNode as XElement);
			}
			XElementUtility.SetAttribute(curve.Attribute(CLOSED), "true");
		}

		//コピーで先頭アンカーと同じスタート位置のアンカーを作成
		public static XElement CreateEndAnchor(XElement curve)
		{
			// Returns null for a curve with no anchors, so CloseAnchorPoint needs at least one
			// anchor.
			if (curve.Elements(ANCHORS).Count() < 1) return null;
			XElement end = new XElement(curve.Elements(ANCHORS).First());
			Point zero = new Point(0, 0);
			XElementUtility.SetXCurveControlPoint(end, true, zero);
			XElementUtility.SetXCurveControlPoint(end, false, zero);
			return end;
		}

		/// <summary>
		/// 作成した挿入候補アンカーを挿入する
		/// かつグラフィックにリスト登録する
		/// </summary>
		/// <param name="target"></param>
		/// <param name="graphic"></param>
		public static void InsertAnchorPoint(XElement target, CurveGraphic graphic)
		{
			// The candidate holds a child (its first node) carrying Index and NearPoint. The
			// inserted copy drops that child, while the values are read from the candidate's own
			// child.
			XElement probeAnchor = new XElement(target);
			//Indexプロパティはアンカーで次を更新時に使うので削除
			probeAnchor.FirstNode.Remove();
			int i = XElementUtility.XParserInt(target.FirstNode as XElement, "Index");
			double near = XElementUtility.XParserDouble(target.FirstNode as XElement, "NearPoint");
			// An index below 1 is rejected because the new anchor is placed after AnchorList[i-1].
			// For example, i=3 puts it at list position 3 and after the XML anchor that sat at
			// position 2, since inserting at i leaves i-1 in place.
			if (i < 1) return;
			graphic.AnchorList.Insert(i, probeAnchor);
			XElement front = graphic.AnchorList[i - 1];
			front.AddAfterSelf(probeAnchor);
			// PathSegmentDesigner sets the new anchor's handles from NearPoint, and then the
			// candidate leaves AnchorList.
			PathSegmentDesigner.SetVicinityAnchorHandle(probeAnchor, near);
			graphic.AnchorList.Remove(target);
			return;
		}

		public static void CombineCurves(XElement dest, XElement source)
		{
			// The offset between the two graphics' top-left corners is added to every source
			// anchor. For example, source at (50,20) and dest at (10,5) shift each anchor by
			// (40,15). The source anchors are moved in place, and Add inserts copies of them
			// because they still have a parent.
			Point p = XElementUtility.GetXElementTopLeft(source);
			Point p2 = XElementUtility.GetXElementTopLeft(dest);
			p.Offset(-p2.X, -p2.Y);
			Point po;

			//ペースト時にソース側の距離でペーストされている。
			//Curve追加に変更
			foreach (XElement crv in source.Elements("Curves"))
			{
				// Each source curve becomes a new curve in dest with the same IsClosed value.
				XElement curve = CreateCurveElement(crv, XElementUtility.XParserBool(crv, CLOSED));
				foreach (XElement anc in crv.Elements(ANCHORS))
				{
					po = XElementUtility.GetXElementTopLeft(anc);
					po.Offset(p.X, p.Y);
					XElementUtility.SetXElementTopLeft(anc, po.X, po.Y);
					curve.Add(anc);
				}
				dest.Add(curve);
			}
		}

		/// <summary>
		/// レイヤに登録されている透過アンカーかを調べる。
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static bool IsTransparentFillAnchor(XElement xml)
		{
			bool result = false;
			if (false == XElementUtility.IsExistParent(xml) ||
				false == XElementUtility.IsExistParentParent(xml)
				) return result;
			// Collects every anchor in the whole graphic that sits at xml's position, in document
			// order.
			XElement cur = xml.Parent.Parent;
			Point p = XElementUtility.GetXElementTopLeft(xml);
			Func<XElement, bool> func =  (XElement x) =>
				{
					Point l = XElementUtility.GetXElementTopLeft(x);
					if (l.X == p.X && l.Y == p.Y) return true;
					return false;
				};
			var ps = cur.Descendants("AnchorPoints").Where( 
				x=>func( x));
			// With fewer than two coinciding anchors the result is false; when exactly two
			// coincide and they are the end anchors of one closed curve, the result also stays
			// false.
			if (ps.Count() < 2) return result;
			var lis = new List<XElement>(ps);
			//透過アンカーはリストがペアでありカーブ要素が同じで閉属性
			if (lis.Count == 2 && IsSelectEdges(lis)) return result;
			int count = lis.Count;
			// Otherwise xml is reported only when it is the last coinciding anchor. With three
			// matches, only the third returns true; an anchor not in the list gives index 0 and
			// false.
			int index = lis.IndexOf(xml) + 1;
			if (index == count) result = true;
			return result;
		}

		/// <summary>
		/// 同じカーブで閉属性でエッジアンカーである場合真
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		public static bool IsSelectEdges(List<XElement> list)
		{
			// Checks only the first two entries: both must have parents and share the same curve,
			// that curve must be closed, and each must lack a sibling on at least one side.
			bool result = false;
			if ((!XElementUtility.IsExistParent(list[0])) || (!XElementUtility.IsExistParent(list[1]))) return result;
			bool b1 = false;
			if (list[0].Parent == list[1].Parent) b1 = true;
			bool b2 = false;
			if (XElementUtility.XParserBool(list[0].Parent, "IsClosed")) b2 = true;
			bool b3 = false;//エッジアンカー
			if (list[0].PreviousNode == null || list[0].NextNode == null)
			{
				if (list[1].PreviousNode == null || list[1].NextNode == null)
				{
					b3 = true;
				}
			}
			if (b1 && b2 && b3) result = true;
			return result;
		}
		#endregion



		/// <summary>
		/// カーブグラフィック内に選択されたアンカーポイントが単一の場合
		/// アンカーポイントの挿入、削除、閉、開の属性の切替が可能に
		/// 2つのアンカーポイントが選択された場合はアンカーポイントの結合が可能に
		/// 
		/// </summary>
		/// <returns></returns>
		public static bool IsSelectSingleAnchor()
		{
			// True for one selected anchor, or for two when neither is interior to its curve; any
			// other count is false.
			if (CurveGraphic.SelectAnchorList.Count != 1 && CurveGraphic.SelectAnchorList.Count != 2) return false;
			if ( CurveGraphic.SelectAnchorList.Count == 2)
			{
				AnchorPoints front= CurveGraphic.SelectAnchorList[0];
				AnchorPoints back = CurveGraphic.SelectAnchorList[1];
				if (AnchorPointsUtility.IsSegmentAnchor(front.DataContext as XElement)
					|| AnchorPointsUtility.IsSegmentAnchor(back.DataContext as XElement))
					return false;
			}
			return true;
		}

        public static bool IsOpenCloseCanExecute()
        {
            var sel = SelectorUtility.Instance.SelectedItems;

            //カーブが選択されているか
            if (sel.Count != 1) return false;

            //カーブグラフィックが選択されたか
            CurveGraphic curver = SelectorUtility.Instance.GetCurveGraphic(0);
            if (curver == null) return false;

            //アンカーポイントが選択されているか
            if (curver.selectAnchor.Count < 1) return false;

            return true;
        }

        public static bool IsJointCanExecute()
        {
            // The buttons ask this whenever the anchor selection changes, with or without a
            // selected graphic.
            if (SelectorUtility.Instance.SelectedItems.Count < 1) return false;

            // Only the first selected item is examined, even when several are selected.
            CurveGraphic curver = GalvaVan.Utilities.SelectorUtility.Instance.
                        GetCurveGraphic(0);
            if (curver == null) return false;

            int max = curver.selectAnchor.Count;

            if (max < 1 || max > 2) return false;

            // A single anchor can join only if it ends an open curve and another curve has an end
            // at the same spot that also lies on an open curve.
            if (max == 1)
            {
                XElement anchor = curver.selectAnchor[0].DataContext as XElement;
                XElement same = SearchSamePoint(anchor);
                if (same == null || AnchorPointsUtility.IsSegmentAnchor(anchor)
                    || IsClosedCurve(anchor) || IsClosedCurve(same))
                {
                    return false;
                }
            }

            // Both anchors must have parent curves and be curve ends, and neither curve may be
            // closed; nothing here requires the two curves to differ.
            if (max == 2)
            {
                XElement front = curver.selectAnchor[0].DataContext as XElement;
                XElement back = curver.selectAnchor[1].DataContext as XElement;
                if (false == XElementUtility.IsExistParent(front) || false == XElementUtility.IsExistParent(back))
                    return false;
                if (AnchorPointsUtility.IsSegmentAnchor(front)
                    || AnchorPointsUtility.IsSegmentAnchor(back)
                    || XElementUtility.XParserBool(front.Parent, "IsClosed")
                    || XElementUtility.XParserBool(back.Parent, "IsClosed")
                    )
                {
                    return false;
                }
            }
            return true;
        }
    }
}
