using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media; 
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using GalvaVan.Utilities;
using GalvaVan.Dictionary;
using GalvaVan.ViewModel;
using GalvaVan.States;
using GalvaVan.Graphic;

namespace GalvaVan.Thumbs {
    /// <summary>
    /// Thumb implement drag by user
    /// follow standard of MVVM pattern
    /// </summary>
    public class MoveThumb : Thumb {

        #region Fields

        public Transform InverseTransform {
            get { return (Transform)GetValue(InverseTransformProperty); }
            set { SetValue(InverseTransformProperty, value); }
        }

        public double PenThicknessScale {
            get { return (double)GetValue(PenThicknessScaleProperty); }
            set { SetValue(PenThicknessScaleProperty, value); }
        }

        public Color PenColor {
            get { return (Color)GetValue(PenColorProperty); }
            set { SetValue(PenColorProperty, value); }
        }

        public double PenThickness {
            get { return (double)GetValue(PenThicknessProperty); }
            set { SetValue(PenThicknessProperty, value); }
        }

        /// <summary>
        /// Assigning a new transform triggers a re-render. Changes inside an existing transform
        /// object do not.
        /// </summary>
        public static readonly DependencyProperty InverseTransformProperty = DependencyProperty.Register(
                                            "InverseTransform",
                                            typeof(Transform),
                                            typeof(MoveThumb),
                                            new FrameworkPropertyMetadata(
                                                null,
                                                FrameworkPropertyMetadataOptions.AffectsRender |
                                                FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));

        public static readonly DependencyProperty PenThicknessScaleProperty = DependencyProperty.Register(
                                            "PenThicknessScale",
                                            typeof(double),
                                            typeof(MoveThumb),
                                            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PenColorProperty = DependencyProperty.Register(
                        "PenColor",
                        typeof(Color),
                        typeof(MoveThumb),
                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty PenThicknessProperty = DependencyProperty.Register(
                        "PenThickness",
                        typeof(double),
                        typeof(MoveThumb),
                        new FrameworkPropertyMetadata(null));

        private ContentControl _designerItem = null;
        private RotateTransform _rotateTransform = null;
        private Pen _pen = new Pen();
        private Point _marker = new Point();
        private Geometry _geometry = null;
        private DoubleCollection _dashArray = null;

        #endregion

        /// <summary>
        /// The thumb's template (with its "targetBound" box) is its default style in Themes/Generic.xaml.
        /// </summary>
        static MoveThumb() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MoveThumb), new FrameworkPropertyMetadata(typeof(MoveThumb)));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MoveThumb() {
            DragStarted += MoveThumb_DragStarted;
            DragDelta += MoveThumb_DragDelta;
            DragCompleted += MoveThumb_DragCompleted;
            Loaded += MoveThumb_Loaded;
            IsHitTestVisible = true;        
        }

        /// <summary>
        /// Operate when loaded target Element
        /// you need your refactoring when its using your project
        /// </summary>
        private void MoveThumb_Loaded(object sender, RoutedEventArgs e) {
            // The thumb's DataContext is the designer item, and that item's DataContext is the
            // XElement holding the shape's data.
            _designerItem = DataContext as ContentControl;
            FillTargetBound();

            // if selected target element is Rectanble and fill is null, architect that without fill elements
            // can't move this element.
            // this problem is UI gotcha. 
            if (!(_designerItem is RectangleGraphic))
                return;
            // A rectangle shape that has a fill blocks dragging, so the template's target bound
            // fill is removed for rectangles. This runs after FillTargetBound, so it overrides the
            // fill set there.
            System.Windows.Shapes.Rectangle rect = Template.FindName("targetBound", this) as System.Windows.Shapes.Rectangle;
            if (rect.Fill != null)
                rect.Fill = null;
        }

        /// <summary>
        /// process when drag start
        /// </summary>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e) {
            // if edit point mode, do nothing
            if (GraphicToolbarState.IsEditPointMode())
                return;

            // Nothing happens until Loaded has resolved the designer item.
            if (_designerItem == null)
                return;

            // The shape's top-left at drag start is kept as the reference point for the Shift axis
            // lock. It stays fixed for the whole drag, because each delta is added to the current
            // position instead.
            _marker = XElementUtility.GetXElementTopLeft(_designerItem.DataContext as XElement);
            _rotateTransform = TransformUtility.GetRotateTransform<ContentControl>(_designerItem);

            // A snapshot is taken before any change, so the whole drag becomes a single undo step
            // when it completes.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
        }

        /// <summary>
        /// Process user when dragged target Element
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e) {

            if (_designerItem == null || GraphicToolbarState.IsEditPointMode())
                return;

            // Specific operation: The horizontal and vertical position when the mouse is moved or rotated. 
          
            Point newPnt;
            // Only an image, whose thumb turns with it, rotates the drag change by the shape's
            // rotation. Other shapes' thumbs undo their transform, so the change is added directly.
            if ((_designerItem.DataContext as XElement).Name.LocalName == "ImageGraphic")    // target item is image
                newPnt = _rotateTransform.Transform(new Point(e.HorizontalChange, e.VerticalChange));
            else
                newPnt = new Point(e.HorizontalChange, e.VerticalChange);
            Point pnt = XElementUtility.GetXElementTopLeft(_designerItem.DataContext as XElement);
            Point new_pnt = new Point(pnt.X, pnt.Y);
            new_pnt.X += newPnt.X;
            new_pnt.Y += newPnt.Y;

            // snap to grid
            Point data = CurrentPositionUtility.Instance.Style.GetPosition(
                                                                new_pnt, DataPool.DataPool.Instance.Preference.GridSpacing);

            if (KeyInputUtility.IsShiftDown()) {
                // Shift locking is applied after grid snapping, so the pinned coordinate equals
                // the start position exactly and is not snapped again.
                data = CreateRegurationPoint(data);
            }

            XElementUtility.SetXElementTopLeft(_designerItem.DataContext as XElement, data);

            // if Selected Target Element is Group element, it moves all element contained in the group.
            new_pnt.X = data.X - pnt.X;
            new_pnt.Y = data.Y - pnt.Y;

            // Rectangle Multi Select
            if (MasterDesignViewModel.GetInstance().IsMultiSelected()) {
                MoveMultiElements(new_pnt);
            }

            // Move Group Element
            MoveGroupingElement(new_pnt);
        }


        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e) {

            // if edit point mode, do nothing
            if (GraphicToolbarState.IsEditPointMode())
                return;

            // Selected Target Element is moved 
            if (e.HorizontalChange != 0 || e.VerticalChange != 0) {
                MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            }
            else
                MasterDesignDataModel.GetInstance().ClearPreviousDocument();
        }

        /// <summary>
        /// if target element moved, draw Rectangle which corresponds to target element width and height.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext) {

            ContentControl item = DataContext as ContentControl;
            if (item == null)
                return;

            PointCollection ptCollection = SelectorUtility.Instance.GetPointCollection(item as Graphic.Graphic);
            XElement el = item.DataContext as XElement;

            // Groups draw no outline of their own.
            if (el.Name.LocalName == "Group")
                return;

            int key = RenderGeometoryDictionary.Instance.GetKey(el);
            // The dictionary lookup receives the previous geometry and may return an updated or
            // new one. A null result means there is no outline to draw.
            _geometry = RenderGeometoryDictionary.Instance[key](el, ptCollection, _geometry);

            if (_geometry == null)
                return;

            // Setting the inverse transform here cancels the owner's transform for this thumb, so
            // the dashed outline is drawn in untransformed coordinates.
            RenderTransform = InverseTransform;

            // set pen
            CreateDrwaingGeometryPen(el);

            // The transparent fill keeps the interior hit-testable, so the shape can be grabbed
            // anywhere inside its outline. A text's letters carry its line (TextOnPathElement):
            // its box is grabbed, not stroked.
            drawingContext.DrawGeometry(Brushes.Transparent, item is TextGraphic ? null : _pen, _geometry);

            // Star is special element which has InvalidateTwist property.
            // if Only InvalidateTwist property is set to 1, star shape is direcly affected to twist.
            if (item is StarGraphic) {
                (item as StarGraphic).InvalidateTwist = 1;
                (item as StarGraphic).InvalidateConcave = 1;
            }
        }

        #region private operation

        /// <summary>
        /// Create geometry pen
        /// </summary>
        private void CreateDrwaingGeometryPen(XElement xml) {
            _pen.Brush = VariousBrushesDictionary.Instance.GetLineBrush(xml, PenColor);
            // Converts a point size to millimetres, since one point is 25.4 / 72 mm. For example,
            // a thickness of 2 at scale 1 gives 2 * 25.4 / 72, about 0.706.
            _pen.Thickness = PenThickness * PenThicknessScale * 25.4 / 72.0;    // 25.4mm / 72 == 1point
            _dashArray = LineStyleDictionary.Instance.GetItem(xml);
            if (_dashArray == null)
                _dashArray = new DoubleCollection();
            // A line style with no dash pattern falls back to an empty collection, which draws a
            // solid line.
            _pen.DashStyle = new DashStyle(_dashArray, 0);
        }

        /// <summary>
        /// Multi Selecting
        /// </summary>
        /// <param name="delta"></param>
        private void MoveMultiElements(Point delta) {
            foreach (XElement el in MasterDesignViewModel.GetInstance().SelectedDocument) {
                // The dragged shape has already been positioned, so it is skipped here to avoid
                // moving it twice.
                if (el == (_designerItem.DataContext as XElement))
                    continue;
                XElementUtility.OffsetXElementTopLeft(el, delta);
            }
        }

        /// <summary>
        /// Move Grouing Elements
        /// </summary>
        /// <param name="delta"></param>
        private void MoveGroupingElement(Point delta) {
            List<XElement> grouping = GroupedGraphicUtility.GetGroupElemnets();
            foreach (XElement groupEl in grouping)
                XElementUtility.OffsetXElementTopLeft(groupEl, delta);
        }

        /// <summary>
        /// fix to x or y
        /// in terms of pnt, create other Point
        /// </summary>
        private Point CreateRegurationPoint(Point pnt) {
            double x = pnt.X;
            double y = pnt.Y;
            // The axis with the larger distance from the start point stays free and the other is
            // pinned. When the two distances are equal, x is pinned and only vertical movement is
            // kept.
            double dX = Math.Abs(pnt.X - _marker.X);
            double dY = Math.Abs(pnt.Y - _marker.Y);
            if (dX > dY)
                y = _marker.Y;
            else
                x = _marker.X;

            return new Point(x, y);
        }


        public void SetTargetBound() {
            Rectangle rect = Template.FindName("targetBound", this) as Rectangle;
            if (rect == null)
                return;
            rect.IsHitTestVisible = true;
        }

        public void FillTargetBound() {
            Rectangle rect = Template.FindName("targetBound", this) as Rectangle;
            if (rect == null)
                return;

            ContentControl item = DataContext as ContentControl;
            if (item == null)
                return;

            XElement el = item.DataContext as XElement;
            bool IsVisible = XElementUtility.XParserBool(el, "IsVisible");
            // A transparent fill lets the bound receive mouse hits. A null fill leaves hidden
            // shapes impossible to hit inside their bounds.
            if (IsVisible) {
                rect.Fill = Brushes.Transparent;
                return;
            }
            rect.Fill = null;
        }
        #endregion
    }
}
