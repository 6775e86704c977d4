/*
 * A WPF rectangle shape built on the Graphic base class. A left-button press is first handled by
 * the base class and then selects the shape. GenerateGraphicRender gives the move thumb the
 * inverse of the shape's render transform, which cancels out that transform on the thumb.
 * createContextMenu builds a menu with one "copy" item, and that item's click is passed to
 * copy_Click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GalvaVan.Graphic
{
    /// <summary>
    /// RectangleGraphic.xaml の相互作用ロジック
    /// </summary>
    public partial class RectangleGraphic : Graphic
    {
        /// <summary>
        /// 標準図形名：四角形
        /// </summary>
        public const string DefaultName = "Rectangle";

        /// <summary>
        /// 図形種類名：四角形
        /// </summary>
        public const string TypeName = "RectangleGraphic";

        /// <summary>
        /// 四角形の設定を行います
        /// </summary>
        public RectangleGraphic()
        {
            InitializeComponent();
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            this.SelectGraphic();
        }

        /// <summary>
        /// 移動用つまみに図形の逆変換を反映します
        /// </summary>
        public override void GenerateGraphicRender()
        {
            // Without a move thumb there is nothing to counter-transform, so the method exits and
            // changes nothing.
            if (moveThumb == null)
            {
                return;
            }

            // Inverse is null for a transform that cannot be inverted, such as a zero scale, and
            // "as" also gives null when the inverse is not a Transform. For example, if the shape
            // is scaled by 2, the thumb gets a scale of 0.5.
            moveThumb.InverseTransform = this.RenderTransform.Inverse as Transform;
        }

        /// <summary>
        /// コンテキストメニューを生成します
        /// </summary>
        private void createContextMenu()
        {
            // コンテキストメニューを生成
            this.ContextMenu = new ContextMenu();

            // メニュー生成
            MenuItem item = new MenuItem();
            item.Header = "copy";
            item.Name = "copy";
            // The lambda passes the menu item's sender and event arguments straight to copy_Click.
            item.Click += new RoutedEventHandler((s, e) =>
            {
                this.copy_Click(s, e);
            });
            ContextMenu.Items.Add(item);
        }

        /// <summary>
        /// コピークリック時処理
        /// </summary>
        /// <param name="s">ボタンオブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void copy_Click(object s, RoutedEventArgs e)
        {
            s.ToString();
        }
    }
}
