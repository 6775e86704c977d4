namespace GalvaVan.GraphicTool
{
    /// <summary>
    /// The id maker the graphic tools share. A new element is not in the data pool yet, so it
    /// carries a temporary negative id: the one in Queries.Graphic (unique across the layer, group
    /// and graphic stores) negated. Saving creates the data pool entries of the elements with a
    /// negative id and gives them their real ids (DesignObjectTreeNode.AddProperty).
    /// </summary>
    internal static class GraphicToolInnerUtility
    {
        internal static int MakeId()
        {
            return -Queries.Graphic.MakeId();
        }
    }
}
