using System.Windows;
using System.Windows.Media;

using GalvaVan.Thumbs;

namespace GalvaVan.OutputGraphics.Print
{
	public class PrintOutputGraphic : OutputGraphic
	{
		protected MoveThumb moveThumb;

		public PrintOutputGraphic()
		{
			this.Loaded += new RoutedEventHandler(PrintOutputGraphic_Loaded);
		}

		/// <summary>
		/// Requires a template holding a MoveThumb named "thumb". It gets the inverse of this
		/// control's transform so it is drawn untransformed, and hit testing is off so it takes no
		/// mouse input.
		/// </summary>
		private void PrintOutputGraphic_Loaded(object sender, RoutedEventArgs e)
		{
			moveThumb = this.Template.FindName("thumb", this) as MoveThumb;
			moveThumb.RenderTransform = this.RenderTransform.Inverse as Transform;
			moveThumb.IsHitTestVisible = false;
		}

		private static DependencyProperty Register<PropetyType, OwnerType>(string name, PropertyChangedCallback callback)
		{
			return DependencyProperty.Register(name, typeof(PropetyType), typeof(OwnerType),
				new FrameworkPropertyMetadata(callback));
		}
		public static readonly DependencyProperty PenThicknessScaleProperty =
			Register<double, PrintOutputGraphic>("PenThicknessScale", null);
		public double PenThicknessScale
		{
			get { return (double)GetValue(PenThicknessScaleProperty); }
			set { SetValue(PenThicknessScaleProperty, value); }
		}
		public static readonly DependencyProperty CutContourColorProperty =
			Register<Color, PrintOutputGraphic>("CutContourColor", null);
		public Color CutContourColor
		{
			get { return (Color)GetValue(CutContourColorProperty); }
			set { SetValue(CutContourColorProperty, value); }
		}
		public static readonly DependencyProperty CutContourThicknessProperty =
			Register<double, PrintOutputGraphic>("CutContourThickness", null);
		public double CutContourThickness
		{
			get { return (double)GetValue(CutContourThicknessProperty); }
			set { SetValue(CutContourThicknessProperty, value); }
		}
	}
}
