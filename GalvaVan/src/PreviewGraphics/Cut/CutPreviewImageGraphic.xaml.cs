using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.PreviewGraphics.Cut
{
    /// <summary>
    /// CutPreviewImageGraphic.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CutPreviewImageGraphic : CutPreviewGraphic
    {
        public CutPreviewImageGraphic()
        {
            // Builds this element's visual tree from the paired XAML markup.
            InitializeComponent();
        }
    }
}
