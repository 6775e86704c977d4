/*
 * Hosts a ResizeChrome as the only visual child over a ContentControl and stretches it over the
 * whole adorner area. Extra decoration is drawn by a render delegate looked up by the adorned
 * element's type name. A flag set on a left-button press and cleared on release is passed to that
 * delegate, and a redraw is requested on each change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using GalvaVan.Chromes;

namespace GalvaVan.Adorners
{
    /// <summary>
    /// 操作アドーナー
    /// </summary>
    public class ResizeAdorner : Adorner
    {
        #region fields

        /// <summary>
        /// The adorner owns this collection. VisualChildrenCount and GetVisualChild read from it,
        /// so the chrome must be added here to join the visual tree.
        /// </summary>
        private VisualCollection visuals;
        private ResizeChrome chrome;
        /// <summary>
        /// True from a previewed left-button press until the matching release; it is handed to the
        /// render delegate.
        /// </summary>
        private bool _isCaptured;

        #endregion fields

        #region properties

        protected override int VisualChildrenCount
        {
            get
            {
                return this.visuals.Count;
            }
        }

        #endregion properties

        #region constructor

        public ResizeAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            this.SnapsToDevicePixels = true;
            
            this.chrome = new ResizeChrome();
            // The chrome's bindings resolve against the adorned item.
            this.chrome.DataContext = designerItem;

            this.visuals = new VisualCollection(this);
            this.visuals.Add(chrome);
        }

        #endregion constructor

        #region methods

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The chrome fills the full arrange rectangle from origin 0,0.
            this.chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        /// <summary>
        /// The delegate is chosen by GetType().Name, the short type name, so types with the same
        /// name in different namespaces share one entry.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // 辞書に登録されているアドーナーの描画
            Dictionary.AdornerOnRenderDictionary.Instance[AdornedElement.GetType().Name](AdornedElement, drawingContext, _isCaptured);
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
            // Redrawn so the delegate draws the released state.
            _isCaptured = false;
            InvalidateVisual();
        }
        #endregion methods
    }
}
