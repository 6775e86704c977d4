/*
 * An empty OutputGraphic base control, and a cut graphic that, once loaded, finds the MoveThumb
 * named "thumb" in its template. It gives the thumb the inverse of the control's own render
 * transform, so the control's transform is cancelled on the thumb. It also exposes three
 * dependency properties (pen thickness scale, contour color and contour thickness) for templates
 * and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using GalvaVan.Thumbs;

namespace GalvaVan.OutputGraphics
{
	public class OutputGraphic : UserControl
	{
	}
}

namespace GalvaVan.OutputGraphics.Cut
{
	public class CutOutputGraphic : OutputGraphic
	{
		protected MoveThumb moveThumb;

		public CutOutputGraphic()
		{
			this.Loaded += new RoutedEventHandler(CutOutputGraphic_Loaded);
		}

		/// <summary>
		/// FindName needs the applied template, hence the Loaded handler; hit testing is turned off
		/// so the mouse reaches the elements beneath the thumb.
		/// </summary>
		private void CutOutputGraphic_Loaded(object sender, RoutedEventArgs e)
		{

			moveThumb = this.Template.FindName("thumb", this) as MoveThumb;
			moveThumb.RenderTransform = this.RenderTransform.Inverse as Transform;
			moveThumb.IsHitTestVisible = false;
		}

		/// <summary>
		/// No default value is given, so each property starts at its type's default, 0 for the
		/// doubles; a null callback means no change notification.
		/// </summary>
		private static DependencyProperty Register<PropetyType, OwnerType>(string name, PropertyChangedCallback callback)
		{
			return DependencyProperty.Register(name, typeof(PropetyType), typeof(OwnerType),
				new FrameworkPropertyMetadata(callback));
		}
		public static readonly DependencyProperty PenThicknessScaleProperty =
			Register<double, CutOutputGraphic>("PenThicknessScale", null);
		public double PenThicknessScale
		{
			get { return (double)GetValue(PenThicknessScaleProperty); }
			set { SetValue(PenThicknessScaleProperty, value); }
		}
		public static readonly DependencyProperty CutContourColorProperty =
			Register<Color, CutOutputGraphic>("CutContourColor", null);
		public Color CutContourColor
		{
			get { return (Color)GetValue(CutContourColorProperty); }
			set { SetValue(CutContourColorProperty, value); }
		}
		public static readonly DependencyProperty CutContourThicknessProperty =
			Register<double, CutOutputGraphic>("CutContourThickness", null);
		public double CutContourThickness
		{
			get { return (double)GetValue(CutContourThicknessProperty); }
			set { SetValue(CutContourThicknessProperty, value); }
		}
	}
}
