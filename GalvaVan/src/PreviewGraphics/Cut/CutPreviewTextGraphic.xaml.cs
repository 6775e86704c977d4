namespace GalvaVan.PreviewGraphics.Cut
{
    /// <summary>
    /// The cut preview of a text: its outline in the CutContour colour, the line the cutter follows.
    /// </summary>
    public partial class CutPreviewTextGraphic : CutPreviewGraphic
    {
        public CutPreviewTextGraphic()
        {
            InitializeComponent();
        }
    }
}
