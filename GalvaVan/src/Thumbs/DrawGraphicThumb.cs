/*
 * Turns a mouse drag on an invisible overlay into a new shape element. DragStarted grid-snaps the
 * start point, calls SetPreviousDocument, clears IsDecorate flags and the selection. The first
 * DragDelta past the system drag threshold has the published IGraphicCommand create an XElement
 * and adds it to DesignDocument, and every delta from then on rewrites its top-left, size and
 * scale signs, found by PropertyId in ShapesDocument. DragCompleted selects the shape when it
 * carries IsDecorate, resets the per-drag state and calls TransitionUndoRedoList.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DataPool;
using GalvaVan.Commands;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.CursorsDeliverer;

namespace GalvaVan.Thumbs
{
	public class DrawGraphicThumb : System.Windows.Controls.Primitives.Thumb
	{
		private static DrawGraphicThumb instance;
		public static DrawGraphicThumb Instance {
			get {
				if(instance == null){
					instance =  new DrawGraphicThumb();
				}
				return instance;
			}
		}
		
		/// <summary>
		/// Element whose coordinates the drag start position is read in; must be set before the
		/// first drag.
		/// </summary>
		public UIElement ItemControl {
			private get; set;
		}
		
		public DrawGraphicThumb ()
		{
			DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler (DrawGraphicThumb_DragStarted);
			DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler (DrawGraphicThumb_DragDelta);
			DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler (DrawGraphicThumb_DragCompleted);
			Focusable = false;
			// Fully transparent but still hit-testable, so it catches mouse input over the canvas
			// without being seen.
			Opacity = 0.0;
		}

		protected System.Windows.Point _startPoint = new System.Windows.Point();
		/// <summary>
		/// Stays empty when the drag never passed the threshold; DragCompleted uses that to skip
		/// selection and the undo/redo step.
		/// </summary>
		private string _propertyId = "";
		private bool _createed = false;
		
		/// <summary>
		/// Screen deltas are divided by this, so it must be set to a nonzero value before a drag.
		/// </summary>
		protected double _zoom;
		public double Zoom {
			set {
				_zoom = value;
			}
		}
		
		protected System.Windows.Point _offset = new Point();
		public System.Windows.Point	Offset {
			get {
				return _offset;
			}
			set {
				this._offset = value;
			}
		}

		public bool Drawing = false;

		private void DrawGraphicThumb_DragStarted (object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
		{
			_startPoint = CurrentPositionUtility.Instance.Style.GetPosition (Mouse.GetPosition (ItemControl), DataPool.DataPool.Instance.Preference.GridSpacing);
			MasterDesignDataModel.GetInstance().SetPreviousDocument();

			//IsDecorate属性削除
			var results = from x in MasterDesignDataModel.GetInstance().ShapesDocument where x.GetXElementIsDecorate() select x;
			foreach (var xe in results) {
				xe.SetXElementIsDecorate(false);
			}

			SelectorUtility.Instance.UnSelectedAllItems();
			MasterDesignViewModel.GetInstance().SelectedDocument.Clear();
		}
		
		private void DrawGraphicThumb_DragDelta (object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			if (!this._createed) {
				// A plain click creates nothing: with a threshold of 4, a move of (3, 2) is
				// ignored while (5, 1) creates the shape.
				if (Math.Abs (e.HorizontalChange) > SystemParameters.MinimumHorizontalDragDistance ||
				    Math.Abs (e.VerticalChange) > SystemParameters.MinimumVerticalDragDistance) {
					var pntBR = new System.Windows.Point (e.HorizontalChange, e.VerticalChange);
			    	XElement _xmlGraphic = null;
					// The published command must implement IGraphicCommand here; it receives the
					// unscaled start point and the raw delta.
					var cmd = DesignCommandsGovernor.Instance.PublishedCommand as IGraphicCommand;
					_xmlGraphic = cmd.CreateXElement (new System.Windows.Point(_startPoint.X, _startPoint.Y), pntBR);

					this._propertyId = _xmlGraphic.GetAttribute("PropertyId");
					MasterDesignDataModel.GetInstance().DesignDocument.Add(_xmlGraphic);
					this._createed = true;
					this.Drawing = true;
				}
			}

			if (this._createed) {
				int xSign = 1;
				int ySign = 1;
				// Looked up again on each delta rather than cached; this block also runs on the
				// delta that created the shape.
				int iLoc = MasterDesignDataModel.GetInstance().ShapesDocument.Index (this._propertyId);
				var pntTL = CalcGraphicTLPoint (e.HorizontalChange, e.VerticalChange, this._startPoint);
				XElementUtility.SetXElementTopLeft (pntTL.X, pntTL.Y, iLoc);
				pntTL = CalcGraphicSize (e.HorizontalChange, e.VerticalChange);
				XElementUtility.SetXElementWidthHeight (pntTL.X, pntTL.Y, iLoc);
				// A negative delta flips that axis' scale to -1, so dragging up or left mirrors
				// the shape.
				if (e.HorizontalChange < 0) {
					xSign = -1;
				}
				if (e.VerticalChange < 0) {
					ySign = -1;
				}
				XElementUtility.SetXElementScaleXY (xSign ,ySign, iLoc);
			}
			
			//イベントをハンドルしたことを伝える
			e.Handled = true;
		}
		
		private void DrawGraphicThumb_DragCompleted (object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			// PropertyIdが再設定されると図形が描画されない
			if (this._propertyId == "") {
				// Nothing was created, so only the flags are reset, with no selection and no
				// TransitionUndoRedoList.
				this._createed = false;
				this.Drawing = false;
				return;
			}

			var index = MasterDesignDataModel.GetInstance().ShapesDocument.Index (this._propertyId);
			var xml = MasterDesignDataModel.GetInstance().ShapesDocument[index];
			// Only elements carrying an IsDecorate attribute become selected, decorated and get
			// the context bar.
			if (xml.Attribute("IsDecorate") != null) {
				MasterDesignViewModel.GetInstance().AddSelectedDocument (xml);
				xml.SetXElementIsDecorate (true);
				
				SetDesignContextBar (xml);
			}
			
			this._createed = false;
			this.Drawing = false;
			this._propertyId = "";

			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}
		
		protected override void OnMouseEnter (MouseEventArgs e)
		{
			base.OnMouseEnter (e);
			Cursor = CursorController.Instance.DrawingCursor;
		}
		
		protected override void OnMouseLeave (MouseEventArgs e)
		{
			base.OnMouseLeave (e);
			Point pt = e.GetPosition (this);
			var result = InputHitTest (pt);
			// Clears unconditionally, unlike the other thumbs, which clear only when the hit test
			// finds nothing.
			CursorController.Instance.ClearCursor ();
		}
		
		private void SetDesignContextBar (XElement xml)
		{
			MasterDesignViewModel.GetInstance().SelectContextBar (xml);
		}
		
		/// <summary>
		/// Returns the top-left in document units. The absolute delta is divided by zoom and
		/// grid-snapped into an extent; by default the start moves back by that extent only on
		/// negative axes, e.g. if snapping keeps values, start (100, 100), delta (-40, 20), zoom 2
		/// give extent (20, 10) and top-left (80, 100). Shift subtracts the larger axis' extent on
		/// negative axes to match a square, and nothing when |x| equals |y|; Ctrl subtracts the
		/// whole extent so the start point becomes the centre.
		/// </summary>
		private System.Windows.Point CalcGraphicTLPoint (double x, double y, System.Windows.Point pntTL)
		{
			double X = pntTL.X;
			double Y = pntTL.Y;
			double xWork = x;
			double yWork = y;
			double length = Math.Abs (x - y);
			if (x < 0.0) {
				xWork = Math.Abs (xWork);
			}
			if (y < 0.0) {
				yWork = Math.Abs (yWork);
			}
			
			xWork = xWork / _zoom;
			yWork = yWork / _zoom;
			var pntBR = CurrentPositionUtility.Instance.Style
				.GetPosition(new System.Windows.Point (xWork, yWork), DataPool.DataPool.Instance.Preference.GridSpacing);

			//Shift + [Drag]
			if (KeyInputUtility.IsShiftDown ()) {
				if (x < 0.0) {
					if (Math.Abs (x) < Math.Abs (y)) {
						X -= pntBR.Y;
					} else if (Math.Abs (x) > Math.Abs (y)) {
						X -= pntBR.X;
					}
				}
				if (y < 0.0) {
					if (Math.Abs (x) < Math.Abs (y)) {
						Y -= pntBR.Y;
					} else if (Math.Abs (x) > Math.Abs (y)) {
						Y -= pntBR.X;						
					}
				}
			//Ctrl + [Drag]
			} else if (KeyInputUtility.IsCtrlDown()) {
				X = pntTL.X - pntBR.X;
				Y = pntTL.Y - pntBR.Y;
			} else {
				if (x < 0.0) {
					X -= pntBR.X;
				}
				if (y < 0.0) {
					Y -= pntBR.Y;
				}
			}
			return new System.Windows.Point (X, Y);
		}
		
		/// <summary>
		/// Returns width and height from the absolute delta divided by zoom and grid-snapped. Shift
		/// copies the larger side onto the smaller for a square; Ctrl doubles both because the
		/// shape is centred on the start, e.g. start (100, 100), delta (30, 10), zoom 1 give
		/// top-left (70, 90) and size (60, 20).
		/// </summary>
		private System.Windows.Point CalcGraphicSize (double x, double y)
		{
			double xSize = x;
			double ySize = y;
			if (xSize < 0.0) {
				xSize = Math.Abs (xSize);
			}
			if (ySize < 0.0) {
				ySize = Math.Abs (ySize);
			}
			
			xSize = xSize / _zoom;
			ySize = ySize / _zoom;
			var pntBR = CurrentPositionUtility.Instance.Style
				.GetPosition(new System.Windows.Point (xSize, ySize), DataPool.DataPool.Instance.Preference.GridSpacing);

			//Shift + [Drag]
			if (KeyInputUtility.IsShiftDown ()){
				if(xSize >= ySize){
					pntBR.Y = pntBR.X;
				}else{
					pntBR.X = pntBR.Y;
				}
			//Ctrl + [Drag]
			}else if(KeyInputUtility.IsCtrlDown()){
				pntBR.X *=2.0;
				pntBR.Y *=2.0;
			}
			return pntBR;
		}
		
		//O2-Thumbのクラス初期化時に登録
		public static Func<UIElement> func = () => {
			CursorController.Instance.SetDrawingCursor ();
			return Instance;
		};
		/// <summary>
		/// Registers the factory under key 3; each call of it sets the drawing cursor and returns
		/// the shared instance, not a new one.
		/// </summary>
		public readonly static bool registerd = TypeDictionary<UIElement, int>.Instance.Register (3, func);
	}
}
