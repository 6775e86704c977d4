/*
 * Implements the zoom tool on a transparent overlay. A single left or right press registers a
 * zoom-in or zoom-out callback with ClickWaitTimerUtility and starts it; a drag stops that timer
 * on its first delta, draws a rectangle with a MouseLocusAdorner from the press point, and on
 * release fits the view to the rectangle between the press and release points measured in the
 * Border. OnPreviewMouseLeftButtonDown records both points before the drag events use them, so
 * FitCalculation must be set before any left press.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.CursorsDeliverer;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Commands.MultipurposeViewerCommands;
using GalvaVan.Adorners;

namespace GalvaVan.Thumbs
{
	public class ZoomThumb : System.Windows.Controls.Primitives.Thumb
	{
		const double MARGIN = 200;

		/// <summary>
		/// Static so the static timer callbacks can reach it; setting it through any instance
		/// replaces it for all.
		/// </summary>
		static IZoomValue _zoomValue;
		
		public System.Windows.Controls.ScrollViewer Scrollviewer {
			private get; set;
		}
		public IZoomValue ZoomValue{
			set { _zoomValue = value; }
		}

		private IFitCalculation _fitCalculation;
		public IFitCalculation FitCalculation {
			set { _fitCalculation = value; }
		}
		
		/// <summary>
		/// Tells a drag from a click: set on the first delta, cleared on completion.
		/// </summary>
		private bool _isDragging = false;
		
		private static ZoomThumb instance;
		private static ZoomThumb Instance{
			get
			{
				if(instance == null){
					instance = new ZoomThumb();
				}
				return instance;
			}
		}
		
		public ZoomThumb()
		{
			DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler (ZoomThumb_DragStarted);
			DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler (ZoomThumb_DragDelta);
			DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler (ZoomThumb_DragCompleted);
			Focusable = false;
			Opacity = 0.0;
			Background = Brushes.Transparent;
		}
		
		protected override void OnDragEnter (System.Windows.DragEventArgs e)
		{
			base.OnDragEnter (e);
			Console.Write ("OnDragEnter");
		}

		MouseLocusAdorner _adorner;
		Point _startedPoint;
		private void ZoomThumb_DragStarted (object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
		{
			var adorner = AdornerLayer.GetAdornerLayer (this);
			if (adorner == null)
				return;

			this._adorner = new MouseLocusAdorner (this);
			this._adorner.StartPoint = _startedPoint;
			adorner.Add (this._adorner);
		}

		private void ZoomThumb_DragDelta (object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			// The first delta cancels the pending click so a drag does not also zoom in.
			if (!_isDragging) {
				_isDragging = true;
				ClickWaitTimerUtility.Stop ();
			}

			if(_adorner == null) return;
			// Raw deltas, so width or height is negative when dragging left or up.
			this._adorner.RectWidth = e.HorizontalChange;
			this._adorner.RectHeight = e.VerticalChange;

			this._adorner.InvalidateMeasure ();
			this._adorner.InvalidateVisual ();
		}

		Point _borderStartPoint;
		private void ZoomThumb_DragCompleted (object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			if (_isDragging) {
				// Target size is viewport plus MARGIN less scroll bar thickness and 10: an 800 by
				// 600 viewport with 17-pixel bars gives 973 by 773.
				double width = _fitCalculation.ScrollViewer.ViewportWidth + MARGIN - SystemParameters.HorizontalScrollBarHeight - 10;
				double height = _fitCalculation.ScrollViewer.ViewportHeight + MARGIN - SystemParameters.VerticalScrollBarWidth - 10;

				Size sz = new Size (width, height);

				Point ptStart = _borderStartPoint;
				Point ptCurrent = Mouse.GetPosition (_fitCalculation.Border);
				FitCalculateUtility.FitWithScrollOffset (_fitCalculation, RegRectUtility.Regularize (ptStart, ptCurrent), sz);
			}

			var adorner = AdornerLayer.GetAdornerLayer (this);
			if (adorner != null){
				// Removal runs after plain clicks too, not only after drags.
				adorner.Remove (this._adorner);
			}
			
			_isDragging = false;
		}

		protected override void OnPreviewMouseLeftButtonDown (MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown (e);

			_startedPoint = e.GetPosition (this);
			_borderStartPoint = e.GetPosition (_fitCalculation.Border);
			// Only the first press of a click sequence arms the timer.
			if (e.ClickCount == 1) {
				//左クリック時はイベントをタイマにコールバック登録する
				ClickWaitTimerUtility.Callback (zoomThumbLeftButtonTimer, this);
				ClickWaitTimerUtility.Start ();
			}
		}
		
		protected override void OnPreviewMouseRightButtonDown (MouseButtonEventArgs e)
		{
			base.OnPreviewMouseRightButtonDown (e);
			if (e.ClickCount == 1) {
				//右クリック時もイベントをタイマにコールバック登録する
				ClickWaitTimerUtility.Callback (zoomThumbRightButtonTimer, this);
				ClickWaitTimerUtility.Start ();
			}
		}
		
		protected override void OnMouseEnter (MouseEventArgs e)
		{
			base.OnMouseEnter (e);
			Cursor = CursorController.Instance.ZoomCursor;
		}
		
		protected override void OnMouseLeave (MouseEventArgs e)
		{
			base.OnMouseLeave (e);
			Point pt = e.GetPosition (this);
			if (InputHitTest (pt) == null) {
				CursorController.Instance.ClearCursor ();
			}
		}
		
		//O2-Thumbのクラス初期化時に登録
		public static Func<UIElement> func = () => {
			CursorController.Instance.SetZoomCursor ();
			return Instance;
		};
		/// <summary>
		/// Registers the factory under key 2; it sets the zoom cursor and returns the private
		/// shared instance.
		/// </summary>
		public readonly static bool registerd = TypeDictionary<UIElement, int>.Instance.Register (2, func);
		
		/// <summary>
		/// Fires from ClickWaitTimerUtility unless a drag stopped it, acting on the static zoom
		/// value.
		/// </summary>
		static Action<object> zoomThumbLeftButtonTimer = (x) => {
			//ズームインコマンドを実行する
			ZoomInCommand zoomIn = new ZoomInCommand ();
			zoomIn.Execute (_zoomValue);
		};
		
		static Action<object> zoomThumbRightButtonTimer = (x) => {
			//ズームアウトコマンドを実行する
			ZoomOutCommand zoomOut = new ZoomOutCommand ();
			zoomOut.Execute (_zoomValue);
		};
	}
}
