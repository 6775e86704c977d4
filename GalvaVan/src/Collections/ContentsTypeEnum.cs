namespace GalvaVan.Collections
{
    /// <summary>
    /// 元コンテンツの種類
    /// </summary>
    public enum ContentsTypeEnum
    {
        /// <summary>
        /// Clipart
        /// </summary>
        Clipart = 0,

        /// <summary>
        /// Frame
        /// </summary>
        Frame = 1,

        /// <summary>
        /// Template
        /// </summary>
        Template = 2,

        /// <summary>
        /// Folder
        /// </summary>
        Folder = 3,
    }

}
