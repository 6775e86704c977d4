using System.Windows;
using System.Windows.Media;

using GalvaVan.Thumbs;

namespace GalvaVan.PreviewGraphics.Print {
	public class PrintPreviewGraphic : PreviewGraphic {

		protected MoveThumb moveThumb;

		public PrintPreviewGraphic() {
			this.Loaded += new RoutedEventHandler(PrintPreviewGraphic_Loaded);
		}

		void PrintPreviewGraphic_Loaded(object sender, RoutedEventArgs e) {
			// Requires the template to hold a MoveThumb named "thumb", otherwise the next line
			// throws NullReferenceException.
			moveThumb = this.Template.FindName("thumb", this) as MoveThumb;
			// Applying the inverse of the control's own transform cancels it on the thumb. Inverse
			// is null when the transform is not invertible.
			moveThumb.RenderTransform = this.RenderTransform.Inverse as Transform;
			moveThumb.IsHitTestVisible = false;
		}
	}
}
