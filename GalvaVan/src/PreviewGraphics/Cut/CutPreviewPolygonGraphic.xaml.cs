namespace GalvaVan.PreviewGraphics.Cut
{
    /// <summary>
    /// The cut preview of a polygon: its outline in the CutContour colour, the line the cutter follows.
    /// </summary>
    public partial class CutPreviewPolygonGraphic : CutPreviewGraphic
    {
        public CutPreviewPolygonGraphic()
        {
            InitializeComponent();
        }
    }
}
