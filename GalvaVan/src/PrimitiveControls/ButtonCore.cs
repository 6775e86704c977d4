using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalvaVan.PrimitiveControls {
	/// <summary>
	/// A button that adds an image source and an image margin for its template to bind, and the
	/// key of the command it is bound to.
	/// </summary>
	public class ButtonCore : Button {
		public static readonly DependencyProperty ImageFilePathProperty =
			DependencyProperty.Register("ImageFilePath", typeof(ImageSource), typeof(ButtonCore), null);

		public ImageSource ImageFilePath {
			get { return (ImageSource)base.GetValue(ImageFilePathProperty); }
			set { base.SetValue(ImageFilePathProperty, value); }
		}

		public static readonly DependencyProperty ImageMarginProperty =
			DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(ButtonCore), null);

		public Thickness ImageMargin {
			get { return (Thickness)base.GetValue(ImageMarginProperty); }
			set { base.SetValue(ImageMarginProperty, value); }
		}

		/// <summary>
		/// The key the command governors look the button's command up by.
		/// </summary>
		public static readonly DependencyProperty CommandKeyProperty =
			DependencyProperty.Register("CommandKey", typeof(string), typeof(ButtonCore), null);

		public string CommandKey {
			get { return (string)base.GetValue(CommandKeyProperty); }
			set { base.SetValue(CommandKeyProperty, value); }
		}

		static ButtonCore() {
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonCore),
				new FrameworkPropertyMetadata(typeof(ButtonCore)));
		}
	}
}
