/*
 * An image graphic that finds its move thumb in its template once loaded, selects itself on any
 * left press, and refits the thumb when visualised. VisualizationGraphic depends on Loaded having
 * run first, since moveThumb is only set there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DataPool;
using System.Windows.Input;
using GalvaVan.Utilities;

namespace GalvaVan.Graphic {
	/// <summary>
	/// ImageGraphic.xaml の相互作用ロジック
	/// </summary>
	public partial class ImageGraphic : Graphic {
		public ImageGraphic() {
			this.InitializeComponent();
			Loaded += ImageGraphic_Loaded;
		}

		void ImageGraphic_Loaded(System.Object sender, System.Windows.RoutedEventArgs e) {
			// The template is applied by the time Loaded fires. moveThumb becomes null if there is
			// no part named "thumb" or it is not a MoveThumb.
			moveThumb = Template.FindName("thumb",this) as GalvaVan.Thumbs.MoveThumb;
       } // end of ImageGraphic_Loaded

        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e) {
			base.OnPreviewMouseLeftButtonDown(e);
			// The preview (tunnelling) event fires before any child handles the press, so clicks
			// on child elements also select the graphic.
			SelectGraphic();
		} // end of OnPreviewMouseLeftButtonDown

        public override void VisualizationGraphic() {
            //'################################################################################
            //'##  シリアライズ直後にしか実行できない処理  ##
            //'################################################################################
            if (moveThumb == null) { return; }
            moveThumb.FillTargetBound();
        } // end of VisualizationGraphic

        public const string DefaultName = "Image";
        public const string TypeName = "ImageGraphic";
    }
}
