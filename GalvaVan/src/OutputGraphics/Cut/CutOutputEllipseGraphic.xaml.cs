/*
 * Code-behind for the cut output ellipse graphic, a CutOutputGraphic whose constructor only loads
 * its XAML content through InitializeComponent and adds no logic of its own.
 */
using System.Windows;
using GalvaVan.Common;
using GalvaVan.PreviewGraphics.Cut;

namespace GalvaVan.OutputGraphics.Cut
{
    /// <summary>
    /// CutOutputEllipseGraphic.xaml の相互作用ロジック
    /// </summary>
    public partial class CutOutputEllipseGraphic : CutOutputGraphic
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CutOutputEllipseGraphic()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
