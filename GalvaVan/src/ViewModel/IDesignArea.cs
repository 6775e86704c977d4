using System.Windows;

namespace GalvaVan.ViewModel
{
    /// <summary>
    /// デザインエリアの基盤に関する情報を提供。
    /// </summary>
    internal interface IDesignArea
    {
        /// <summary> シートのマージンを除いたシートの文書サイズ </summary>
        Size SheetSize { get; set; }
        /// <summary> デザインエリアの原点基準のアンカーポイント番号 </summary>
        int DesignAreaPropertyID { get; set; }
    }
}
