/*
 * Adds two dependency properties to a toggle button, an image source and an image margin, for its
 * template to bind. The static constructor points the default style key at this type, so the style
 * keyed to ToggleButtonCore applies instead of the plain ToggleButton style.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GalvaVan.PrimitiveControls {
	/// <summary>
	/// A toggle button that adds an image source and an image margin for its template to bind.
	/// </summary>
	public class ToggleButtonCore : ToggleButton {
		/// <summary>
		/// Registered with no metadata, so the image is null until it is set.
		/// </summary>
		public static readonly DependencyProperty ImageFilePathProperty =
			DependencyProperty.Register("ImageFilePath", typeof(ImageSource), typeof(ToggleButtonCore), null);

		public ImageSource ImageFilePath {
			get { return (ImageSource)base.GetValue(ImageFilePathProperty); }
			set { base.SetValue(ImageFilePathProperty, value); }
		}

		/// <summary>
		/// No metadata, so the margin defaults to a Thickness of zero on every side.
		/// </summary>
		public static readonly DependencyProperty ImageMarginProperty =
			DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(ToggleButtonCore), null);

		public Thickness ImageMargin {
			get { return (Thickness)base.GetValue(ImageMarginProperty); }
			set { base.SetValue(ImageMarginProperty, value); }
		}

		static ToggleButtonCore() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonCore),
				new FrameworkPropertyMetadata(typeof(ToggleButtonCore)));
		}
	}
}
