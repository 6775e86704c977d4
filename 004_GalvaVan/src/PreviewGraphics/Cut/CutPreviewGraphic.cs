using System.Windows;
using System.Windows.Media;

using GalvaVan.Thumbs;

namespace GalvaVan.PreviewGraphics.Cut
{
	public class CutPreviewGraphic : PreviewGraphic
	{
		protected MoveThumb moveThumb;

		public CutPreviewGraphic()
		{
			this.Loaded += new RoutedEventHandler(CutPreviewGraphic_Loaded);
		}

		/// <summary>
		/// Requires a template holding a MoveThumb named "thumb". It gets the inverse of this
		/// control's transform so it is drawn untransformed, and hit testing is off so it takes no
		/// mouse input.
		/// </summary>
		void CutPreviewGraphic_Loaded(object sender, RoutedEventArgs e)
		{
			moveThumb = this.Template.FindName("thumb", this) as MoveThumb;
			// A preview drawn without a move thumb in its template has nothing to align.
			if (moveThumb == null) return;
			moveThumb.RenderTransform = this.RenderTransform.Inverse as Transform;
			moveThumb.IsHitTestVisible = false;
		}

		private static DependencyProperty Register<PropetyType, OwnerType>(string name, PropertyChangedCallback callback)
		{
			return DependencyProperty.Register(name, typeof(PropetyType), typeof(OwnerType),
				new FrameworkPropertyMetadata(callback));
		}
		public static readonly DependencyProperty CutContourColorProperty =
			Register<Color, CutPreviewGraphic>("CutContourColor", null);
		public Color CutContourColor
		{
			get { return (Color)GetValue(CutContourColorProperty); }
			set { SetValue(CutContourColorProperty, value); }
		}
		public static readonly DependencyProperty CutContourThicknessProperty =
			Register<double, CutPreviewGraphic>("CutContourThickness", null);
		public double CutContourThickness
		{
			get { return (double)GetValue(CutContourThicknessProperty); }
			set { SetValue(CutContourThicknessProperty, value); }
		}
	}
}
