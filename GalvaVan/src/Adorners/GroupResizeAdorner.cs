/*
 * Draws an adorner over a grouped item. One GroupResizeChrome is the adorner's only visual child,
 * bound to the adorned ContentControl through its DataContext and stretched over the whole adorner
 * in ArrangeOverride. The adorner's own drawing comes from AdornerOnRenderDictionary, chosen by
 * the adorned element's type name and given the element, the drawing context and a pressed flag.
 * Left-button press and release, caught in the tunnelling preview phase, set and clear that flag
 * and force a redraw, so the drawing can differ while the button is held.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using GalvaVan.Chromes;
using GalvaVan.Dictionary;

namespace GalvaVan.Adorners
{
    /// <summary>
    /// グループ化専用のクロム.
    /// </summary>
    public class GroupResizeAdorner : Adorner
    {
        /// <summary>
        /// BorderとResizeThumbの集合体.
        /// </summary>
        private VisualCollection visuals;

        /// <summary>
        /// GroupResizeChrome.
        /// </summary>
        private GroupResizeChrome chrome;

        // キャプチャ中のオブジェクト
        // 更新処理が入った時のみTrueにする
        private bool _isCaptured;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="designerItem">Adornerを配置するFrameworkElement.</param>
        public GroupResizeAdorner(ContentControl designerItem) : base(designerItem)
        {
            this.SnapsToDevicePixels = true;
            this.chrome = new GroupResizeChrome();
            // Bindings in the chrome resolve against the adorned item itself, not against the
            // adorner.
            this.chrome.DataContext = designerItem;
            // The collection parents the chrome to this adorner; WPF renders and hit-tests it only
            // because VisualChildrenCount and GetVisualChild expose this collection.
            this.visuals = new VisualCollection(this);
            this.visuals.Add(this.chrome);
        }
        
        /// <summary>
        /// 子エレメント数.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return this.visuals.Count; }
        }

        /// <summary>
        /// 子エレメントを配置するメソッド.
        /// </summary>
        /// <param name="arrangeBounds">設置可能な座標やサイズ.</param>
        /// <returns>スペースを埋め尽くした時のサイズ.</returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            this.chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        /// <summary>
        /// 表示する子オブジェクトを取得するメソッド.
        /// </summary>
        /// <param name="index">配置された子エレメントのインデックス.</param>
        /// <returns>index番目のエレメント.</returns>
        protected override Visual GetVisualChild(int index)
        {
            return this.visuals[index];
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The key is the short class name from GetType().Name, without namespace, so each
            // adorned type needs an entry under that name.
            AdornerOnRenderDictionary.Instance[AdornedElement.GetType().Name].Invoke(AdornedElement, drawingContext, _isCaptured);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            _isCaptured = true;
            // Redrawn at once, so the item's box shows for the whole drag.
            InvalidateVisual();
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            _isCaptured = false;
            InvalidateVisual();
        }
    }
}
