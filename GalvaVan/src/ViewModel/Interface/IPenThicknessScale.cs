using System.Windows;

namespace GalvaVan.ViewModel.Interface
{
    /// <summary>
    /// 線幅のスケールのを収集する
    /// </summary>
    public interface IPenThicknessScale
    {
        /// <summary>
        /// 線幅のスケール－取得のみ
        /// </summary>
        double PenThicknessScale { get; }
    }
}
