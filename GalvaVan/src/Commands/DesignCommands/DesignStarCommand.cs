using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.GraphicTool;

namespace GalvaVan.Commands.DesignCommands
{
    /// <summary>
    /// 星描画コマンド.
    /// </summary>
    internal class DesignStarCommand : ExecutorCommand, IGraphicCommand
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DesignStarCommand()
        {
            // This name has to match the string passed to SetPublishedCommand in OnExecute.
            this._name = "DrawStar";
        }
        #endregion
        /// <summary>
        /// Star描画モードを有効.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">ExecuteRoutedEventArgs</param>
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the drawing mode is switched on here; the star element itself comes from
            // CreateXElement.
            DesignCommandsGovernor.Instance.SetPublishedCommand("DrawStar");
        }

        /// <summary>
        /// 基本グラフィック(星)を作成して返却する.
        /// </summary>
        /// <param name="pnt">作成する座標</param>
        /// <param name="area">作成するサイズ</param>
        /// <returns>作成したXElement</returns>
        public XElement CreateXElement(Point pnt, Point area)
        {
            // pnt is the position and area the size; the star tool builds the element from them.
            return GraphicStarTool.CreateXElement(pnt,area);
        }
    }
}
