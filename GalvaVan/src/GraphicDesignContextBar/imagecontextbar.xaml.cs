/*
 * Binds a context bar to an ImageContextBarViewModel built from an ImageGraphic XML element, and
 * rejects any other element. Its buttons run the "ImageContour" dictionary action or invert the
 * image, with the invert wrapped in undo bookkeeping.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GalvaVan.ViewModel.GraphicContextBarViewModels;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.ViewModel;
using GalvaVan.Dictionary;


namespace GalvaVan.GraphicDesignContextBar
{
    /// <summary>
    /// ImageContextBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImageContextBar : GraphicContextBar
    {
        public ImageContextBar()
        {
            InitializeComponent();
        }
        public override void InitializedContextBar(XElement x)
        {
            // Only the local name is compared, so the element's namespace is ignored.
            if (x.Name.LocalName != "ImageGraphic")
            {
                System.Windows.MessageBox.Show("ImageContextBar::InitializedContextBar() Error!");
                // Clearing the selected context bars keeps a bar without a valid view model from
                // staying on screen.
                MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
                return;
            }
            ImageContextBarViewModel icbViewModel = new ImageContextBarViewModel(x);
            DataContext = icbViewModel;
        }
        #region Image Button Method.
        private void bt_image_contour_Click(object sender, RoutedEventArgs e)
        {
            GraphicPropertyDictionary.Instance["ImageContour"]();
        }
        private void bt_image_invert_Click(object sender, RoutedEventArgs e)
        {
            // The document snapshot must be taken before the invert, and the undo list advanced
            // after it, so undo restores the pre-invert image.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            (DataContext as ImageContextBarViewModel).InvertImage();
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }
        #endregion Image Button Method.
    }
}
