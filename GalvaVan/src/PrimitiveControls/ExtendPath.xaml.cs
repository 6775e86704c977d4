/*
 * Path overlay that lets text be placed along a design shape's outline. Entering the path turns
 * off hit testing on the parent element and loads the shape's first curve and top-left point into
 * the shared DesignTextCommand; leaving it restores the parent and clears the curve. A left press
 * runs that command and captures the mouse. While captured, mouse moves extend the range selection
 * of the last selected text, and release removes the capture and the handlers. The cursor is
 * chosen once from the graphic type name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.Commands;
using GalvaVan.Commands.DesignCommands;
using GalvaVan.Dictionary;
using GalvaVan.ViewModel;
using GalvaVan.CursorsDeliverer;

namespace GalvaVan.PrimitiveControls
{
    /// <summary>
    /// Interaction logic for ExtendPath.xaml
    /// Pathチェンジを使用するためのクラスとなる。
    /// １．ウィンドウ、またはReferencePathチェンジ情報を保持する機能
    /// ２．ウィンドウ上にPathにより、カーソルを変更する機能を実装している。
    /// </summary>
    public partial class ExtendPath 
    {
        private UIElement _parent;      //親のViewModel等ローカルで使用するデータまたはメソッドを使用していた場合に格納する。
        public int _propertyId;         //ViewModelのプロパティＩｄはPropertyChange時の既存データのアップデートで参照してる
        private string _typeName;       //文字最終確定時での文字列の検証で使用している
        public bool _isMouseCapturedEx; //テキスト範囲選択中のPath上でParentのPath上で左クリック押下があった場合に、範囲選択を行うかどうかの判定を行っている

        public ExtendPath(UIElement parent, int propertyId, string typaName)
        {
            InitializeComponent();
            //ここでプロパティチェンジの情報を保持している
            _parent = parent;
            _propertyId = propertyId;
            //タイプ名称でカーソルを変更している
            _typeName = typaName;
            //判定を行う判定Modeを無効としている
            _isMouseCapturedEx = false;
            //カーソルチェンジ
            if (_typeName == "TextGraphic")
            {
                // Plain text graphics get the I-beam cursor; every other type gets the curve
                // I-beam.
                Cursor = CursorController.Instance.IBeamCursor;
            }
            else
            {
                Cursor = CursorController.Instance.IBeamCurveCursor;
            }
        }

        /// <summary>
        /// Pathの領域内にカーソルが入ったときに呼ばれる
        /// Parentにイベントを伝播させないようにする
        /// 処理内容は以下２つのみ
        /// １．マウスカーソルチェンジ
        /// ２．文字Objectのconstructparameterを保持するオブジェクトに移し変える
        ///  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hittestpath_MouseEnter(object sender, MouseEventArgs e)
        {
            // Stops the parent from taking mouse input while the pointer is over this path;
            // MouseLeave turns it back on.
            _parent.IsHitTestVisible = false;
            // Command values are only set when the parent is a Control.
            if (_parent is System.Windows.Controls.Control)
            {
                // Clearing the override lets this element's own Cursor show.
                Mouse.OverrideCursor = null;
                ((DesignCommandsGovernor.Instance.DrawTextCmd as DesignTextCommand)).Curve = GetCurve();
                ((DesignCommandsGovernor.Instance.DrawTextCmd as DesignTextCommand)).LeftTop = GetLeftTop();
                ((DesignCommandsGovernor.Instance.DrawTextCmd as DesignTextCommand)).PropertyId = _propertyId;
                ((DesignCommandsGovernor.Instance.DrawTextCmd as DesignTextCommand)).TypeName = _typeName;
            }
        }

        /// <summary>
        /// カーブデータの取得
        /// Shatedocumentのプロパティ毎の情報を検索
        /// 検索に引っ掛かったらコンバータから=>特化Element化してパスデータのPointを取得
        /// </summary>
        /// <returns></returns>
        private XElement GetCurve()
        {
            // Looks the shape up by this path's PropertyId; only the first match is used.
            IEnumerable<XElement> elements = MasterDesignDataModel.GetInstance().ShapesDocument.Where(x => XElementUtility.XParserInt(x, "PropertyId") == _propertyId);
            if (elements == null || elements.Count() == 0)
            {
                // No matching shape gives null, which then becomes the command's Curve.
                return null;
            }

            XElement element = elements.First();
            XElement curveElement = ConvertToCurveDictionary.Instance[(element.Attribute("GraphicTypeName").Value)](element, false);
            if (curveElement.Descendants("Curves").Count() == 0)
            {
                return null;
            }

            // Returns the first direct Curves child of the converted element.
            return curveElement.Elements("Curves").First();
        }

        /// <summary>
        /// 起点のポイントをXMLか取得する
        /// Point型で取得した教化を出力するためのフォーマット
        /// </summary>
        /// <returns></returns>
        private Point GetLeftTop()
        {
            IEnumerable<XElement> elements = MasterDesignDataModel.GetInstance().ShapesDocument.Where(x => XElementUtility.XParserInt(x, "PropertyId") == _propertyId);
            if (elements == null || elements.Count() == 0)
            {
                // A missing shape gives the point (0, 0).
                return new Point();
            }

            XElement element = elements.First();
            if (element.Elements("Curves") == null)
            {
                return new Point();
            }
            return XElementUtility.GetXElementTopLeft(element);
        }

        /// <summary>
        /// Pathの領域外にカーソルが出たときに呼ばれる
        /// Parentにイベントを伝播
        /// 処理内容
        /// １．マウスカーソルをもとに戻す
        /// ２．文字Objectのconstructparameterのオブジェクトの消去
        ///  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hittestpath_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores parent hit testing turned off in MouseEnter.
            _parent.IsHitTestVisible = true;
            // The curve and type name are cleared, but PropertyId is still set to this path's id.
            if (_parent is System.Windows.Controls.Control)
            {
                ((DesignCommandsGovernor.Instance.DrawTextCmd as DesignTextCommand)).Curve = null;
                ((DesignCommandsGovernor.Instance.DrawTextCmd as DesignTextCommand)).PropertyId = _propertyId;
                ((DesignCommandsGovernor.Instance.DrawTextCmd as DesignTextCommand)).TypeName = "";
            }
        }

        /// <summary>
        /// Pathの左クリック押下時に呼ばれるイベント
        /// 選択モードに移行
        /// １．最終確定を実行
        /// ２．マウスキャプチャー
        /// ３．各イベントのバインド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hittestpath_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs the text command with the values stored on MouseEnter before capture starts.
            DesignCommandsGovernor.Instance.DrawTextCmd.OnExecute(null, null);
            // Capture keeps move and release events coming to this path even when the pointer
            // leaves it.
            hittestpath.CaptureMouse();
            _isMouseCapturedEx = true;
            // Handlers are added on each press and removed on release so they do not stack.
            // Removal with a new delegate works because delegates compare by target and method.
            hittestpath.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(hittestpath_PreviewMouseLeftButtonUp);
            hittestpath.PreviewMouseMove += new MouseEventHandler(hittestpath_PreviewMouseMove);
        }

        /// <summary>
        /// 範囲選択中の動作
        /// Text Object上にマウスが重なっているときにキャプチャプレビューされる
        /// 範囲選択を行うメソッドの実行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void hittestpath_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            TextGraphic text = DesignTextCommand.LastSelectText;
            // Nothing is selected until a text graphic has been chosen.
            if (text == null)
            {
                return;
            }

            // The position is taken relative to the text element itself.
            TextGraphic.SetAreaSelect(DesignTextCommand.LastSelectText, e.GetPosition(text));
        }

        /// <summary>
        /// 左クリック押上のタイミングで選択モードを解除する
        /// １．キャプチャー解除
        /// ２．イベント解消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void hittestpath_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            hittestpath.ReleaseMouseCapture();
            _isMouseCapturedEx = false;
            hittestpath.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(hittestpath_PreviewMouseLeftButtonUp);
            hittestpath.PreviewMouseMove -= new MouseEventHandler(hittestpath_PreviewMouseMove);
        }

        /// <summary>
        /// マウスキャプチャーモードのプロパティ
        /// </summary>
        public bool IsMouseCapturedEx
        {
            // True from a left press on the path until the button is released.
            get
            {
                return _isMouseCapturedEx;
            }
        }

    }
}
