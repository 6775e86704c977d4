/*
 * Turns a click on one of the curve radio buttons into a published command name in
 * DesignCommandsGovernor, and hands XElement creation for the shape to the GraphicCurveTool
 * singleton.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GalvaVan.GraphicTool;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using System.Xml.Linq;

namespace GalvaVan.Commands.DesignCommands
{
    /// <summary>
    /// 曲線を作画するコマンド.
    /// </summary>
    internal class DesignCurveCommand : ExecutorCommand, IGraphicCommand
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="lineType">線の種類の名前.</param>
        public DesignCurveCommand(string lineType)
        {
            this._name = lineType;
        }

        /// <summary>
        /// コマンド実行.
        /// </summary>
        /// <param name="sender">呼び出し元.</param>
        /// <param name="e">イベント引数.</param>
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The command is expected to come from a RadioButton, and the branch taken depends
            // only on its Name.
            RadioButton rb = sender as RadioButton;
            if (rb.Name == "rb_draw_curve")
            {
                DesignCommandsGovernor.Instance.SetPublishedCommand("DrawCurve");
                return;
            }

            if (rb.Name == "rb_draw_freehand")
            {
                DesignCommandsGovernor.Instance.SetPublishedCommand("DrawFreeHand");
                return;
            }

            // A RadioButton with any other name publishes nothing.
            if (rb.Name == "rb_draw_polyline")
            {
                DesignCommandsGovernor.Instance.SetPublishedCommand("DrawPolyLine");
            }
        }
        
        /// <summary>
        /// XElementを生成するメソッド.
        /// </summary>
        /// <param name="pnt">起点座標.</param>
        /// <param name="area">サイズ.</param>
        /// <returns>生成されたXElement.</returns>
        public XElement CreateXElement(Point pnt, Point area)
        {
            // The three buttons share this one creation path, so curve, freehand and polyline
            // items all get the XElement the curve tool builds from the start point and area.
            return GraphicCurveTool.Instance.CreateXElement(pnt, area);
        }
    }
}
