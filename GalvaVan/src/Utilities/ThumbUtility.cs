using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalvaVan.ViewModel;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// The steps the thumbs share when a drag starts.
    /// </summary>
    public static class ThumbUtility
    {
        /// <summary>
        /// Empties the selected document, so the thumb's drag starts from its own item only.
        /// </summary>
        public static void InitializedSelectedDocument()
        {
            MasterDesignViewModel.GetInstance().ClearSelectedDocument();
        }

        /// <summary>
        /// The nearest Canvas above the item in the visual tree.
        /// </summary>
        public static Canvas MakeCanvas(ContentControl designerItem)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(designerItem);
            // Reaching the tree root without a Canvas makes GetParent return null and the loop
            // ends in an exception.
            while (!(parent is Canvas))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as Canvas;
        }

        /// <summary>
        /// The item's render transform origin in canvas coordinates, the pivot of rotate and skew.
        /// </summary>
        public static Point MakeCenterPoint(ContentControl designerItem, Canvas canvas)
        {
            return designerItem.TranslatePoint(
                new Point(designerItem.Width * designerItem.RenderTransformOrigin.X,
                          designerItem.Height * designerItem.RenderTransformOrigin.Y), canvas);
        }

        /// <summary>
        /// True when Shift is held on a corner thumb: the resize then keeps the aspect ratio.
        /// </summary>
        public static bool GetShiftResizeFlag(FrameworkElement thumb)
        {
            return KeyInputUtility.IsShiftDown()
                && thumb.HorizontalAlignment != HorizontalAlignment.Stretch
                && thumb.VerticalAlignment != VerticalAlignment.Stretch;
        }
    }
}
