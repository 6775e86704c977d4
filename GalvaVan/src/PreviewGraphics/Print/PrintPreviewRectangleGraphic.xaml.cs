/*
 * Print-preview version of the rectangle shape, derived from PrintPreviewGraphic; construction
 * does nothing beyond loading its XAML markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace GalvaVan.PreviewGraphics.Print
{
    /// <summary>
    /// PrintPreviewRectangleGraphic.xaml 的交互逻辑
    /// </summary>
    public partial class PrintPreviewRectangleGraphic : PrintPreviewGraphic
    {
        public PrintPreviewRectangleGraphic()
        {
            InitializeComponent();
        }
    }
}
