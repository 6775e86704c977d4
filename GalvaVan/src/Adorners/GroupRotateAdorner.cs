/*
 * Adorns a designer item with a GroupRotateChrome as its only visual child, bound to the item
 * through DataContext and stretched over the whole adorned area. When the adorned element is a
 * TextGraphic fitted to a curve, the adorner also traces that curve in thin red.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Controls;
using GalvaVan.Chromes;
using GalvaVan.Graphic;



namespace GalvaVan.Adorners
{
    public class GroupRotateAdorner : Adorner
    {
        VisualCollection visuals;
        GroupRotateChrome chrome;


        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }


        public GroupRotateAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            this.SnapsToDevicePixels = true;

            chrome = new GroupRotateChrome();
            chrome.DataContext = designerItem;

            // The VisualCollection parents the chrome to this adorner, and VisualChildrenCount and
            // GetVisualChild read from it so that layout and rendering reach the chrome.
            visuals = new VisualCollection(this);
            visuals.Add(chrome);
        }


        protected override Size ArrangeOverride(Size arrangeBounds)
        {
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

            // Only a text whose fit state is not FIT_NONE has a curve path to draw; that path's
            // Data is drawn as a PathGeometry with a transparent fill and a 0.1-wide pen.
            if (AdornedElement is TextGraphic && (AdornedElement as TextGraphic).target.FitCurveState != DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE)
            {
                drawingContext.DrawGeometry(Brushes.Transparent, new Pen(Brushes.Red, 0.1), (AdornedElement as TextGraphic).target.CurveGraphic.targetPath.Data as PathGeometry); ;
            }
           
        }      
    }
}
