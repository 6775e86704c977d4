using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.ViewModel
{
    /// <summary>
    /// Zoomデータを取得する
    /// </summary>
    public interface IZoomValue
    {
        /// <summary>
        /// Zoom
        /// </summary>
        double Zoom { get; set; }
    }
}
