namespace GalvaVan.GraphicTool
{
    /// <summary>
    /// The id maker the graphic tools share: the one in Queries.Graphic, unique across the layer,
    /// group and graphic stores.
    /// </summary>
    internal static class GraphicToolInnerUtility
    {
        internal static int MakeId()
        {
            return Queries.Graphic.MakeId();
        }
    }
}
