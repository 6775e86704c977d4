/*
 * Code-behind for a PrintPreviewGraphic subclass; its constructor loads the content declared in
 * the paired XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.PreviewGraphics.Print
{
    /// <summary>
    /// PrintPreviewEllipseGraphic.xaml の相互作用ロジック
    /// </summary>
    public partial class PrintPreviewEllipseGraphic : PrintPreviewGraphic
    {
        public PrintPreviewEllipseGraphic()
        {
            InitializeComponent();
        }
    }
}
