/*
 * Lets the user drag one of a curve node's two control points, writing the new point into the
 * node's XElement and redrawing the first selected CurveGraphic on each move. DragStarted records
 * the start state and an undo snapshot. DragDelta follows the mouse, or with Shift turns the start
 * point in 45-degree steps. DragCompleted recomputes bounds and commits or drops the snapshot.
 * IsRelate nodes have their other control point mirrored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.CursorsDeliverer;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Thumbs
{
	/// <summary>
	/// ControlPointThumbクラス。制御点
	/// </summary>
	public class ControlPointThumb : Thumb
	{
		private Vector _startVector;
		private Point _marker;
		private Canvas _canvas;
		/// <summary>
		/// The raw angle of the previous Shift move, and the rotation direction judged from it;
		/// both are reset at each drag start.
		/// </summary>
		private double _prevAngle;
		private bool _isCW;
		private static double _regulationAngle = 45;
		/// <summary>
		/// Picks which of the node's two control points this thumb edits; the other is the pair
		/// that determinPairControl recomputes.
		/// </summary>
		public bool IsFront { get; set; }
		private Point _centerPoint = new Point(0, 0);

		public ControlPointThumb() : base()
		{
			this.DragStarted += new DragStartedEventHandler(ControlPointThumb_DragStarted);
			this.DragDelta += new DragDeltaEventHandler(ControlPointThumb_DragDelta);
			this.DragCompleted += new DragCompletedEventHandler(ControlPointThumb_DragCompleted);
			this.Cursor = CursorController.Instance.DrawingCursor;
		}

		private void ControlPointThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			XElement x = DataContext as XElement;
			if (x == null)
			{
				System.Windows.MessageBox.Show("ControlPointThumb::ControlPointThumb_DragDelta()\n");
				return;
			}

			var gra = GetCurveGraphic();
			if (gra == null)
			{
				return;
			}
			var p = VisualTreeHelper.GetParent(this);
			// Later mouse positions are measured in the nearest Canvas ancestor.
			while(!(p is Canvas))
			{
				p = VisualTreeHelper.GetParent(p);
			}

			// The anchor is the pivot of the Shift rotation.
			_centerPoint = x.GetXElementTopLeft();

			_canvas = p as Canvas;
			// Shift rotation always turns this start-of-drag point, not the last moved one, so
			// snapped steps do not accumulate.
			_marker = x.GetXCurveControlPoint(IsFront);
			// The start vector is taken from the anchor on the canvas, the point the handle is
			// rotated around under Shift.
			_startVector = Point.Subtract(Mouse.GetPosition(_canvas), _centerPoint);
			_prevAngle = 0;
			_isCW = true;

			MasterDesignViewModel vm = MasterDesignViewModel.GetInstance();
			vm.AddSelectedDocument(gra.DataContext as XElement);
			
			string cmd = (DataContext as XElement).Name.ToString();
			vm.SelectContextBar(cmd);

			// This snapshot is taken before any change; DragCompleted either commits it to the
			// undo list or clears it.
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
        }

		private void ControlPointThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			var element = DataContext as XElement;
			if (GetCurveGraphic() == null)
			{
				return;
			}

			Point marker;
			if (KeyInputUtility.IsShiftDown())
			{
				var pos = Mouse.GetPosition(_canvas);
				var current = Point.Subtract(pos, _centerPoint);
				var a = Vector.AngleBetween(_startVector, current);

				var angle = a;
				// Example: a = -100 while clockwise becomes 260, and 260 / 45 gives 5 steps, or
				// 225 degrees. Counter-clockwise keeps -100, giving -2 steps, or -90 degrees.
				// Integer division truncates toward zero, so a step snaps only once it is fully
				// reached.
				if (_isCW)
				{
					if (a < 0) angle += 360;
				}
				else
				{
					if (a > 0) angle -= 360;
				}
				var at = (int)angle / (int)_regulationAngle;
				var regulationAngle = _regulationAngle * at;
				marker = _centerPoint.GetRotatePoint(_marker, regulationAngle);

				// This must run before _prevAngle is overwritten, since it compares against the
				// previous value.
				SetIsClockWorks(a);
				_prevAngle = a;
			}
			else
			{
				// Without Shift, the drag's reported change is added to the stored control point.
				marker = element.GetXCurveControlPoint(IsFront);
				marker.Offset(e.HorizontalChange, e.VerticalChange);
			}

			SetHandlePoint(element, marker);

			// The first and last nodes of a closed path meet, so the other end's pair point is
			// adjusted too.
			if (element.NextNode == null || element.PreviousNode == null)
			{
				// 端点の場合
				if (element.Parent.XParserBool("IsClosed"))
				{
					SetEdgeHandleCordinate(element);
				}
			}

			var cg = GetCurveGraphic();
			cg.exp.UpdateTarget();
			cg.GenerateGraphicRender();
		}

		private void ControlPointThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			// 座標値の再計上
			var gra = GetCurveGraphic();
			if (gra == null)
			{
				return;
			}
			gra.SetGeometryBounds(true);


			// Undo
			if (e.VerticalChange != 0 || e.HorizontalChange != 0)
			{
				MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
			}
			else
			{
				// A click without movement leaves nothing to undo, so the snapshot is discarded.
				MasterDesignDataModel.GetInstance().ClearPreviousDocument();
			}
		}

		private void SetHandlePoint(XElement x, Point p)
		{
			x.SetXCurveControlPoint(IsFront, p);
			if (x.XParserBool("IsRelate"))
			{
				determinPairControl(x, p);
			}
		}

		private void determinPairControl(XElement element, Point direction)
		{
			//表裏の有無と、符号の有無でいくつかの公式の選択
			//座標で基準と、作業線で比率を計算、		
			var anchor = new Point(0, 0);
			var pair = element.GetXCurveControlPoint(!IsFront);

			var p = calPairControl(anchor, direction, pair);

			element.SetXCurveControlPoint(!IsFront, p);
		}

		private Point calPairControl(Point anchor, Point direction, Point pair)
		{
			// The pair is pointed opposite the dragged point while keeping its own length. For
			// example, direction (3,4) with pair (0,-10) gives (-6,-8). A dragged point at (0,0)
			// leaves the pair at (0,0).
			var drag = new Point(anchor.X - direction.X, anchor.Y - direction.Y);
			var dist1 = Math.Sqrt(drag.X * drag.X + drag.Y * drag.Y);

			var pairDirec = new Point(anchor.X - pair.X, anchor.Y - pair.Y);
			var dist2 = Math.Sqrt(pairDirec.X * pairDirec.X + pairDirec.Y * pairDirec.Y);

			var newPoint = new Point();
			if (dist1 > 0)
			{
				newPoint.X = drag.X * dist2 / dist1;
				newPoint.Y = drag.Y * dist2 / dist1;
			}

			return newPoint;
		}

		private void SetEdgeHandleCordinate(XElement x)
		{
			// validされた線分
			XElement nearHandleElement = null;
			// A last node takes the first node as its neighbour; the other end node takes the
			// last.
			if (x.NextNode == null)
			{
				nearHandleElement = x.Parent.FirstNode as XElement;
			}
			else
			{
				nearHandleElement = x.Parent.LastNode as XElement;
			}
			if (x.XParserBool("IsRelate"))
			{
				var current = x.GetXCurveControlPoint(IsFront);
				determinPairControl(nearHandleElement, current);
			}
		}

		private CurveGraphic GetCurveGraphic()
		{
			int index = 0;
			CurveGraphic gra = null;
			// Only the first selected item is used; with nothing selected, every drag handler
			// returns early.
			if (SelectorUtility.Instance.SelectedItems.Count > index)
			{
				gra = SelectorUtility.Instance.GetCurveGraphic(index);
			}
			return gra;
		}

		private void SetIsClockWorks(double angle)
		{
			// 反時計回りか時計回りか取得
			if (_prevAngle < angle)
			{
				if (_prevAngle < 0 && angle > 0)
				{
					return;
				}
				_isCW = true;
			}
			else
			{
				if (_prevAngle > 0 && angle < 0)
				{
					return;
				}
				_isCW = false;
			}
		}
	}

	/// <summary>
	/// Rotation of a handle about its anchor.
	/// </summary>
	internal static class PointRotateExtension
	{
		/// <summary>
		/// offset is a point taken relative to center (a handle relative to its anchor); the
		/// offset turned by deg degrees about center is returned, still relative to it.
		/// </summary>
		internal static Point GetRotatePoint(this Point center, Point offset, double deg)
		{
			return PolygonPointsUtility.RotateCoodinate(offset, deg);
		}
	}
}
