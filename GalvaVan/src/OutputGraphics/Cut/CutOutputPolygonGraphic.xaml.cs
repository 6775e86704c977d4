/*
 * A CutOutputGraphic subclass whose constructor only calls InitializeComponent, which loads the
 * content defined in the paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using GalvaVan.Dictionary;

using Point = System.Windows.Point;
using PointCollection = System.Windows.Media.PointCollection;
using GalvaVan.OutputGraphics;

namespace GalvaVan.OutputGraphics.Cut
{
    /// <summary>
    /// 切断図形の表示オブジェクトの仮のクラスです。
    /// </summary>
    public partial class CutOutputPolygonGraphic : CutOutputGraphic
    {
        public CutOutputPolygonGraphic()
        {
            InitializeComponent();
        }
    }
}
