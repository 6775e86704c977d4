/*
 * Draws a dashed black rectangle outline over the adorned element, starting at StartPoint and
 * spanning RectWidth by RectHeight. The visual collection is never filled, so the adorner has no
 * child visuals and everything comes from OnRender. Its measured size follows the adorned
 * element's desired size, and arrange accepts whatever size it is given. The three properties are
 * plain auto-properties, so setting them does not redraw anything; a new outline appears only on
 * the next render pass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using GalvaVan.Utilities;

namespace GalvaVan.Adorners
{
    public class MouseLocusAdorner : Adorner
    {
        VisualCollection _visualChildren;
        Pen _pen = new Pen();

        public MouseLocusAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // Nothing is ever added to this collection, so VisualChildrenCount is 0 and WPF asks
            // for no children.
            _visualChildren = new VisualCollection(this);
            _pen.Brush = System.Windows.Media.Brushes.Black;
            // One point (1/72 inch) written in millimetres, about 0.353, and used directly as the
            // WPF stroke thickness.
            _pen.Thickness = 1 / 72.0 * 25.4;
            _pen.DashStyle = DashStyles.Dash;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            AdornedElement.Measure(constraint);
            Size size = AdornedElement.DesiredSize;
            // Width and height both come from the adorned element's DesiredSize after measuring it
            // with the same constraint.
            return new Size(size.Width, AdornedElement.DesiredSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return _visualChildren.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // The four sides run clockwise: top, right, bottom, left. For example, StartPoint
            // (10,10), width 20 and height 5 give corners (30,10), (30,15) and (10,15). Negative
            // sizes draw the box on the other side of StartPoint.
            dc.DrawLine(_pen, StartPoint, new Point(StartPoint.X + RectWidth, StartPoint.Y));
            dc.DrawLine(_pen, new Point(StartPoint.X + RectWidth, StartPoint.Y), new Point(StartPoint.X + RectWidth, StartPoint.Y + RectHeight));
            dc.DrawLine(_pen, new Point(StartPoint.X + RectWidth, StartPoint.Y + RectHeight), new Point(StartPoint.X, StartPoint.Y + RectHeight));
            dc.DrawLine(_pen, new Point(StartPoint.X, StartPoint.Y + RectHeight), StartPoint);
        }

        public Point StartPoint { get; set; }

        public double RectWidth { get; set; }

        public double RectHeight { get; set; }
    }
}
