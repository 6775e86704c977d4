using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GalvaVan.Graphic.TextCore;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// テキストに関する情報を提供する構造体です。
    /// </summary>
    public struct GraphicTextTransformStructure
    {
        /// <summary>位置</summary>
        public Point Aliment;

        /// <summary>拡大率</summary>
        public Size Scalefactor;

        /// <summary>文字間のスペース</summary>
        public double Width;

        /// <summary>パス上のオフセット</summary>
        public double Offset;

        /// <summary>文字のサイズ</summary>
        public double FontPoint;

        /// <summary>ベースライン</summary>
        public double Baseline;

        /// <summary>縦中央のポイント</summary>
        public double CenterY;

        /// <summary>進捗状況</summary>
        public double Progress;

        /// <summary>テキストのデフォルト値</summary>
        public TextOnPathFormattedText DefaultText;

        /// <summary>縦の位置揃え</summary>
        public int VerticalAlignment;

        /// <summary>このテキストの横幅</summary>
        public double Totalwidth;
    }
}
