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
			// Looks for a MoveThumb named "thumb" in the template.
			moveThumb = this.Template.FindName("thumb", this) as MoveThumb;
			// A preview drawn without a move thumb in its template has nothing to align.
			if (moveThumb == null) return;
			// Applying the inverse of the control's own transform cancels it on the thumb. Inverse
			// is null when the transform is not invertible.
			moveThumb.RenderTransform = this.RenderTransform.Inverse as Transform;
			moveThumb.IsHitTestVisible = false;
		}
	}
}
