using System.Windows;

namespace GalvaVan.ViewModel
{
    /// <summary>
    /// プロパティパネルの[BorderThickness]項目に編集可能なオブジェクトの取得を提供
    /// </summary>
    public interface IBorderThickness
    {
        /// <summary>
        /// プロパティパネルの[BorderThickness]項目に編集可能な値を保持する
        /// </summary>
        Thickness BorderThickness { get; set; }
    }
}
