/*
 * Base control for preview graphics that exposes pen thickness, a pen thickness scale and pen
 * color as dependency properties that templates and bindings can set. All three are registered
 * through one generic helper that supplies the value type, the owner type and a change callback.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace GalvaVan.PreviewGraphics {
	public class PreviewGraphic : UserControl {

		/// <summary>
		/// Every property here passes a null callback, so its metadata adds no change handling and
		/// its default is the value type's default, such as 0.0 for the doubles.
		/// </summary>
		private static DependencyProperty Register<PropetyType, OwnerType>(
				string name, PropertyChangedCallback callback) {
			return DependencyProperty.Register(name,
				typeof(PropetyType), typeof(OwnerType),
				new FrameworkPropertyMetadata(callback));
		}

		public static readonly DependencyProperty PenThicknessScaleProperty =
			Register<double, PreviewGraphic>("PenThicknessScale", null);

		/// <summary>
		/// The CLR wrappers only forward to GetValue and SetValue, because bindings and styles
		/// bypass them, so logic placed in a wrapper would not run for those.
		/// </summary>
		public double PenThicknessScale {
			get { return (double)base.GetValue(PenThicknessScaleProperty); }
			set { base.SetValue(PenThicknessScaleProperty, value); }
		}

		public static readonly DependencyProperty PenColorProperty =
			Register<Color, PreviewGraphic>("PenColor", null);

		public Color PenColor {
			get { return (Color)base.GetValue(PenColorProperty); }
			set { base.SetValue(PenColorProperty, value); }
		}

		public static readonly DependencyProperty PenThicknessProperty =
			Register<double, PreviewGraphic>("PenThickness", null);

		public double PenThickness {
			get { return (double)base.GetValue(PenThicknessProperty); }
			set { base.SetValue(PenThicknessProperty, value); }
		}
	}
}
