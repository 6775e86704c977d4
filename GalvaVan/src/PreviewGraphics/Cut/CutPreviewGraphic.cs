namespace GalvaVan.PreviewGraphics.Cut
{
	/// <summary>
	/// The base of the cut previews: each draws its shape's outline in the CutContour colour.
	/// </summary>
	public class CutPreviewGraphic : PreviewGraphic
	{
	}
}
