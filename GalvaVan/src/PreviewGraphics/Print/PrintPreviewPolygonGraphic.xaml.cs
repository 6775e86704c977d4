using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.PreviewGraphics.Print
{
    /// <summary>
    /// PrintPreviewPolygonGraphic.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PrintPreviewPolygonGraphic : PrintPreviewGraphic
    {
        public PrintPreviewPolygonGraphic()
        {
            // Loads the paired XAML and creates targetPolygon; run this before using the element.
            InitializeComponent();
        }
    }
}
