/*
 * Cut-preview version of the rectangle shape; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
namespace GalvaVan.PreviewGraphics.Cut
{
    /// <summary>
    /// CutPreviewRectangleGraphic.xaml 的交互逻辑
    /// </summary>
    public partial class CutPreviewRectangleGraphic : CutPreviewGraphic
    {
        public CutPreviewRectangleGraphic()
        {
            InitializeComponent();
        }
    }
}
