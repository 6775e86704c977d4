/*
 * Code-behind for a printable rectangle graphic built on PrintOutputGraphic; its constructor only
 * loads the XAML-defined content.
 */
namespace GalvaVan.OutputGraphics.Print
{
    using System.Windows;



    /// <summary>
    /// 印刷用矩形グラフィクスクラス
    /// </summary>
    public partial class PrintOutputRectangleGraphic : PrintOutputGraphic
    {


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PrintOutputRectangleGraphic()
        {
            InitializeComponent();
        }
    }
}
