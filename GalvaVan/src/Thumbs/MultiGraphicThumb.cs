/*
 * Turns a mouse drag on an invisible, non-focusable WPF thumb into a selection rectangle. The
 * press point is converted to graphic coordinates by dividing by the zoom and subtracting the
 * offset. While dragging, a MouseLocusAdorner is sized by the raw drag delta, and BoundsRect
 * tracks the same area in graphic coordinates. Zoom and Offset must be set before a drag, since
 * every handler divides by the zoom. One shared instance is created lazily and registered under
 * key 6 with a type dictionary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Documents;
using GalvaVan.Adorners;

namespace GalvaVan.Thumbs
{
    public class MultiGraphicThumb : Thumb
    {
        protected Point _startPoint;
        protected Point _offset = new Point();

        protected double _zoom;

        private static MultiGraphicThumb instance;
        private MouseLocusAdorner _adorner;
        /// <summary>
        /// Press position relative to the thumb in unzoomed units, used as the adorner's origin. It
        /// differs from _startPoint, which is in graphic coordinates.
        /// </summary>
        private Point _borderStartPoint;
        private bool _isDragging;

        /// <summary>
        /// Selection in graphic coordinates. It is zero-sized when a drag starts and is recomputed
        /// on every delta.
        /// </summary>
        private Rect _boundsRect;

        public double Zoom
        {
            set { _zoom = value; }
        }

        public Point Offset
        {
            set { _offset = value; }
        }

        public bool Dragging
        {
            get { return _isDragging; }
        }

        public Rect BoundsRect
        {
            get { return _boundsRect; }
        }

        private static MultiGraphicThumb Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MultiGraphicThumb();
                }
                return instance;
            }
        }

        public MultiGraphicThumb()
        {
            
            DragStarted += new DragStartedEventHandler(MultiGraphicThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(MultiGraphicThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(MultiGraphicThumb_DragCompleted);

            Focusable = false;
            Opacity = 0;
            _boundsRect = new Rect();
        }

        private void MultiGraphicThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Example: a press at (150,60) with zoom 2 and offset (100,40) gives (75,30), then
            // (-25,-10).
            _startPoint = new Point(e.HorizontalOffset, e.VerticalOffset);
            _startPoint.X /= _zoom;
            _startPoint.Y /= _zoom;
            _startPoint.X -= _offset.X;
            _startPoint.Y -= _offset.Y;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            // Without an adorner layer, no adorner is made and BoundsRect is not reset, so later
            // deltas leave it unchanged.
            if (layer == null)
            {
                return;
            }
            
            _adorner = new MouseLocusAdorner(this);
            _adorner.StartPoint = _borderStartPoint;
            layer.Add(_adorner);

            _boundsRect = new Rect(CalcGraphicTLPoint(0, 0, _startPoint), new Size());
        }

        private void MultiGraphicThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Set before the adorner check, so Dragging reports true even when no adorner layer
            // was found.
            _isDragging = true;

            if (_adorner == null)
            {
                return;
            }

            // The adorner receives unzoomed deltas, which are negative when dragging left or up.
            _adorner.RectWidth = e.HorizontalChange;
            _adorner.RectHeight = e.VerticalChange;

            _adorner.InvalidateMeasure();
            _adorner.InvalidateVisual();

            _boundsRect = new Rect(CalcGraphicTLPoint(e.HorizontalChange, e.VerticalChange, _startPoint),
                CalcGraphicSize(e.HorizontalChange, e.VerticalChange));
        }

        private void MultiGraphicThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
                layer.Remove(_adorner);
            }

            _isDragging = false;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            _borderStartPoint = e.GetPosition(this);
        }

        /// <summary>
        /// The origin moves back by the scaled change only on an axis dragged negatively, so the
        /// rectangle never has negative size. Example: start (-25,-10), change (-40,20), zoom 2
        /// gives (-45,-10).
        /// </summary>
        private Point CalcGraphicTLPoint(double x, double y, Point pntTL)
        {
            double dblX = pntTL.X;
            double dblY = pntTL.Y;
            double dblChangedX = x;
            double dblChangedY = y;

            dblChangedX /= _zoom;
            dblChangedY /= _zoom;

            if (x < 0)
            {
                dblX += dblChangedX;
            }

            if (y < 0)
            {
                dblY += dblChangedY;
            }

            return (new Point(dblX, dblY));
        }

        /// <summary>
        /// Width and height are the absolute changes divided by the zoom; change (-40,20) at zoom 2
        /// gives 20 by 10.
        /// </summary>
        private Size CalcGraphicSize(double x, double y)
        {
            double dblChangedX = x;
            double dblChangedY = y;

            if (dblChangedX < 0)
            {
                dblChangedX = Math.Abs(dblChangedX);
            }

            if (dblChangedY < 0)
            {
                dblChangedY = Math.Abs(dblChangedY);
            }

            dblChangedX /= _zoom;
            dblChangedY /= _zoom;

            return (new Size(dblChangedX, dblChangedY));
        }

        /// <summary>
        /// Clears the selection and shrinks any existing adorner to a zero-sized rectangle at the
        /// origin.
        /// </summary>
        public void InitializedMultiGraphicThumb()
        {
            _boundsRect = new Rect();

            if (_adorner != null)
            {
                _adorner.RectWidth = 0;
                _adorner.RectHeight = 0;
                _adorner.StartPoint = new Point();
            }
        }

        /// <summary>
        /// Each call returns the same lazily created shared instance.
        /// </summary>
        public static Func<UIElement> func = () => { return Instance; };
        /// <summary>
        /// Registration runs during static initialization, once per type.
        /// </summary>
        public static readonly bool registerd = Dictionary.TypeDictionary<UIElement, int>.Instance.Register(6, func);
    }
}
