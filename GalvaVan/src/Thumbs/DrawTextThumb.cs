/*
 * Supplies one shared invisible overlay for text entry that hosts a single static
 * DrawTextThumbAdorner. After InitializeFlgOn, the next mouse entry sizes the overlay to the
 * scroll viewer's viewport, places and attaches the adorner, then scales the overlay by the slider
 * value about its centre. ThumbFinalize detaches the adorner and InvalidateAdorner forwards text
 * outlines to it; FitCalculation must be set first, or sizing is skipped.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Adorners;
using GalvaVan.CursorsDeliverer;
using GalvaVan.Dictionary;
using GalvaVan.Commands.MultipurposeViewerCommands;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Thumbs
{
	public class DrawTextThumb : System.Windows.Controls.Primitives.Thumb, IThumbFinalize
	{
		private static DrawTextThumb instance;		
		private static DrawTextThumbAdorner _adorner = null;
		/// <summary>
		/// Set by InitializeFlgOn and cleared by the next mouse entry, so the adorner is attached
		/// once per call.
		/// </summary>
		private bool _initialize = false;
		
		public static DrawTextThumb Instance {
			get {
				if (instance == null)
					instance = new DrawTextThumb();
				return instance;
			}
		}
		
		private DrawTextThumb ()
		{
			Focusable = false;
			Opacity = 0.0;
			// The adorner is static, so only the first instance creates it and it stays bound to
			// that instance.
			if(_adorner == null) _adorner = new DrawTextThumbAdorner(this);
		}
		
		public void InitializeFlgOn(){
			_initialize = true;
		}
		
		public void InitializeSize(Action act){
			if(_fitCalculation == null)return;
			this.Width = _fitCalculation.ScrollViewer.ViewportWidth;
			// Never shorter than the sheet: a 600 viewport with an 800 sheet gives 800.
			this.Height = _fitCalculation.ScrollViewer.ViewportHeight < MasterDesignViewModel.GetInstance().SheetSize.Height ? MasterDesignViewModel.GetInstance().SheetSize.Height : _fitCalculation.ScrollViewer.ViewportHeight;

			// The callback runs after sizing and before the scale transform is replaced.
			act();
			this.RenderTransform = new ScaleTransform (_fitCalculation.SliderValue, _fitCalculation.SliderValue);
		}
		
		public void ThumbFinalize(){
			var adorner = AdornerLayer.GetAdornerLayer (Instance);
			if (adorner != null)
				adorner.Remove (_adorner);
		}
		
		protected override void OnMouseEnter (MouseEventArgs e)
		{
			base.OnMouseEnter (e);
			this.Cursor = System.Windows.Input.Cursors.IBeam;
			if(_initialize){
				InitializeSize(() => {
					// The adorner origin follows the Border's offset within its parent, taken from
					// this thumb (centred there when smaller) and undoing its zoom about its centre.
					Vector topleft = VisualTreeHelper.GetOffset (this._fitCalculation.Border) - VisualTreeHelper.GetOffset (this);
					double zoom = this._fitCalculation.SliderValue;
					_adorner.Origin = new Point (Width / 2 + (topleft.X - Width / 2) / zoom, Height / 2 + (topleft.Y - Height / 2) / zoom);
					var adorner = AdornerLayer.GetAdornerLayer (Instance);
					adorner.Add (_adorner);

					_adorner.CreateVisulaChildren();
					_adorner.InvalidateMeasure ();
					_adorner.InvalidateVisual ();
					
					this.RenderTransformOrigin = new Point (0.5,0.5);
				});
				_initialize = false;
			}
		}
		
		protected override void OnMouseLeave (MouseEventArgs e)
		{
			base.OnMouseLeave (e);
			Point pt = e.GetPosition (this);
			if (InputHitTest (pt) == null) {
				CursorController.Instance.ClearCursor ();
			}
		}
		
		protected override void OnPreviewMouseLeftButtonDown (MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown (e);
		}
		
		private IFitCalculation _fitCalculation;
		public IFitCalculation FitCalculation {
			set { _fitCalculation = value;}
		}
		/// <summary>
		/// Hands the outline with its id and top-left to the adorner's DispathTextGraphic.
		/// </summary>
		public void InvalidateAdorner(int id, Point topleft, PathGeometry pathGeometry){
			if (_adorner != null) {
				_adorner.DispathTextGraphic (id, topleft, pathGeometry);
			}			
		}
		
		//O2-Thumbのクラス初期化時に登録
		public static Func<UIElement> func = () => {
			CursorController.Instance.SetTextCursor (false);
			return Instance;
		};
		/// <summary>
		/// Registers the factory under key 5; it sets the text cursor with false and returns the
		/// shared instance.
		/// </summary>
		public readonly static bool registerd = TypeDictionary<UIElement, int>.Instance.Register (5, func);
	}
}
