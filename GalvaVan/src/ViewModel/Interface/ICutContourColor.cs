using System.Windows;
using System.Windows.Media;

namespace GalvaVan.ViewModel.Interface
{
    /// <summary>
    /// カットコンターの色のを収集する
    /// </summary>
    public interface ICutContourColor
    {
        /// <summary>
        /// カットコンターの色－取得のみ
        /// </summary>
        Color CutContourColor { get; }
    }
}
