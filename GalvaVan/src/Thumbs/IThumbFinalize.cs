using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.Thumbs
{
    /// <summary>
    /// Adorneの終了Thumbのイベントのインターフェース
    /// </summary>
    public interface IThumbFinalize
    {
        /// <summary>
        /// Adorneの終了Thumbのイベント
        /// </summary>
        void ThumbFinalize();
    }
}
