using System.Collections.Generic;
using System.Windows;

namespace GalvaVan.ViewModel.Interface
{
    /// <summary>
    /// 位置決めのインターフェイス
    /// </summary>
    public interface IOutputCirculation
    {
        /// <summary>
        /// 回数
        /// </summary>
        int Circulation { get; set; }
        /// <summary>
        /// 2回以上の場合のオフセット値
        /// 複数用紙に出力する場合、縦横の原点位置をずらして出力場合に２回目以降の原点の移動量がここに格納される
        /// </summary>
        System.Collections.Generic.List<Point> OffsetCoords { get; set; }
        /// <summary>
        /// 用紙サイズが小さい場合に描画サイズを縮小しトンボぎりぎりに印刷できるように調整する値
        /// </summary>
        double PrintableSizeScaleX { get; set; }
        /// <summary>
        /// 用紙サイズが小さい場合に描画サイズを縮小しトンボぎりぎりに印刷できるように調整する値
        /// </summary>
        double PrintableSizeScaleY { get; set; }
    }
}
