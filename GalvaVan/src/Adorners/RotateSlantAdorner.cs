/*
 * Shows a RotateSlantChrome over a ContentControl, with that control as the chrome's DataContext.
 * The chrome is the only visual child and is stretched over the whole arrange area. Extra drawing
 * is delegated to a callback from AdornerOnRenderDictionary, chosen by the adorned element's
 * runtime type name. The callback is told whether the left button is currently held over the
 * adorner, and the preview button handlers keep that flag in step and force a redraw.
 */
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using GalvaVan.Chromes;
using System.Windows.Controls;
using GalvaVan.Dictionary;

namespace GalvaVan.Adorners
{
    /// <summary>
    /// 回転、傾斜用アドーナー
    /// </summary>
    public class RotateSlantAdorner : Adorner
    {
        public RotateSlantAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            this.SnapsToDevicePixels = true;
            this.chrome = new RotateSlantChrome();
            this.chrome.DataContext = designerItem;
            this.visuals = new VisualCollection(this);
            // The chrome is the single visual child, so VisualChildrenCount returns 1 and index 0
            // is the only valid index.
            visuals.Add(this.chrome);
        }
        #region Properties

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        #endregion

        #region Protected Methods

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The chrome gets the full arrange bounds, so its handles follow the adorned item's
            // size.
            chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The key is the short runtime type name, so each adorned type needs its own entry in
            // the dictionary.
            AdornerOnRenderDictionary.Instance[AdornedElement.GetType().Name](AdornedElement, drawingContext, _isCaptured);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // The preview event tunnels down from the root, so this adorner sees the press before
            // its chrome child handles it.
            _isCaptured = true;
            // Redrawn at once, so the item's box shows for the whole drag.
            InvalidateVisual();
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // Releasing the button clears the flag and redraws, so the callback then draws the
            // idle state.
            _isCaptured = false;
            InvalidateVisual();
        }
        #endregion

        #region Private Fields
        VisualCollection visuals;
        RotateSlantChrome chrome;
        bool _isCaptured; 
        #endregion
    }
}
