using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.PreviewGraphics.Cut
{
    /// <summary>
    /// CutPreviewStarGraphic.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CutPreviewStarGraphic : CutPreviewGraphic
    {
        public CutPreviewStarGraphic()
        {
            // Loads the paired XAML markup before the element is used.
            InitializeComponent();
        }
    }
}
