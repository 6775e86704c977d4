/*
 * Code-behind for the print preview star graphic, a PrintPreviewGraphic whose constructor only
 * loads its XAML-defined content through InitializeComponent and adds no logic of its own.
 */
using System.Windows.Controls;
using System.Windows;
using GalvaVan.Common;

namespace GalvaVan.PreviewGraphics.Print
{
    /// <summary>
    /// PrintPreviewStarGraphic.xaml の相互作用ロジック
    /// </summary>
    public partial class PrintPreviewStarGraphic : PrintPreviewGraphic
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PrintPreviewStarGraphic()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
