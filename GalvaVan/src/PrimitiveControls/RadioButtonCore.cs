/*
 * Radio button that carries an image and an image margin as dependency properties for its template
 * to display. Its static constructor overrides the default style key, so WPF looks for a theme
 * style keyed by RadioButtonCore, not RadioButton.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalvaVan.PrimitiveControls {
	public class RadioButtonCore : RadioButton {
		public static readonly DependencyProperty ImageFilePathProperty =
			DependencyProperty.Register("ImageFilePath", typeof(ImageSource), typeof(RadioButtonCore), null);

		/// <summary>
		/// This holds an ImageSource object, not a string.
		/// </summary>
		public ImageSource ImageFilePath {
			get { return (ImageSource)base.GetValue(ImageFilePathProperty); }
			set { base.SetValue(ImageFilePathProperty, value); }
		}

		/// <summary>
		/// With no metadata, the margin defaults to a Thickness of zero on all sides.
		/// </summary>
		public static readonly DependencyProperty ImageMarginProperty =
			DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(RadioButtonCore), null);

		public Thickness ImageMargin {
			get { return (Thickness)base.GetValue(ImageMarginProperty); }
			set { base.SetValue(ImageMarginProperty, value); }
		}

		static RadioButtonCore() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButtonCore),
				new FrameworkPropertyMetadata(typeof(RadioButtonCore)));
		}
	}
}
