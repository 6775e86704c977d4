/*
 * Places a StarResizeChrome over a ContentControl as adorner content. The chrome is the only
 * visual child, held in a VisualCollection that the two overrides expose to WPF. Its DataContext
 * is the adorned item, so its bindings resolve against that item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalvaVan.Adorners
{
    public class StarResizeAdorner : Adorner
    {
        private VisualCollection visuals;
        private GalvaVan.Chromes.StarResizeChrome chrome;

        protected override int VisualChildrenCount { get { return visuals.Count; } }

        public StarResizeAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            SnapsToDevicePixels = true;


            this.chrome = new GalvaVan.Chromes.StarResizeChrome();

            this.chrome.DataContext = designerItem;

            visuals = new VisualCollection(this);

            visuals.Add(this.chrome);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Gives the chrome the whole adorned area, so it always covers the item.
            chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }
    }
}
