/*
 * Code-behind for the cut preview ellipse graphic, a CutPreviewGraphic whose constructor only
 * loads its XAML content through InitializeComponent and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using GalvaVan.Common;

namespace GalvaVan.PreviewGraphics.Cut
{
    /// <summary>
    /// CutPreviewEllipseGraphic.xaml の相互作用ロジック
    /// </summary>
    public partial class CutPreviewEllipseGraphic : CutPreviewGraphic
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CutPreviewEllipseGraphic()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
