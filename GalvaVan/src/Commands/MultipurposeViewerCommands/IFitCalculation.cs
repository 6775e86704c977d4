using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.Commands.MultipurposeViewerCommands
{
    /// <summary>
    /// フィット計算のインターフェイス
    /// </summary>
    public interface IFitCalculation
    {
        /// <summary>
        /// スクロールビュワー
        /// </summary>
        ScrollViewer ScrollViewer { get; }
        /// <summary>
        /// ボーダー
        /// </summary>
        Border Border { get; }
        /// <summary>
        /// スライダー値
        /// </summary>
        double SliderValue { get; set; }
    }
}
