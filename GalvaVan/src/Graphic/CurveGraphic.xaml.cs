/*
 * Draws an editable curve whose data comes from an XElement. Each "Curves" child holds anchor
 * elements with Left/Top plus FrontX/FrontY and BackX/BackY handle offsets. Clicks are sent
 * through a click-wait timer so that a single click can pick resize or point editing and a double
 * click can override it. SetGeometryBounds keeps the element's Left/Top/Width/Height in step with
 * the rendered path, and CreateRenderedXElement writes a geometry transform back into the anchor
 * XML. SetInsertPoint adds a pending anchor where the hit-test path is clicked. The static
 * selected/shown anchor lists and CreateCurve are shared by every instance, and nothing is fitted
 * until Loaded has captured the figures binding.
 */
using GalvaVan.Adorners;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Utilities;
using GalvaVan.Graphic.PathDesginer;
using GalvaVan.States;
using GalvaVan.ViewModel;
using GalvaVan.CursorsDeliverer;

namespace GalvaVan.Graphic
{
    /// <summary>
    /// CurveGraphic
    /// </summary>
    public partial class CurveGraphic : Graphic, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged members
        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// SendPropertyChanged
        /// </summary>
        /// <param name="propertyNames">string</param>
        public void SendPropertyChanged(params string[] propertyNames)
        {
            // With no subscribers this does nothing; otherwise each name raises its own event, in
            // the order given.
            if (PropertyChanged != null)
            {
                foreach (string propertyName in propertyNames)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
        #endregion


        #region DefaultValue

        /// <summary>
        /// DefaultName
        /// </summary>
        public const string DefaultName = "Curve";

        /// <summary>
        /// TypeName
        /// </summary>
        public const string TypeName = "CurveGraphic";


        /// <summary>
        /// _anchorList
        /// </summary>
        private ObservableCollection<XElement> _anchorList = new ObservableCollection<XElement>();

        #endregion


        #region Properties

        /// <summary>
        /// SelectAnchorList
        /// </summary>
        public static ObservableCollection<AnchorPoints> SelectAnchorList = new ObservableCollection<AnchorPoints>();

        /// <summary>
        /// ShowAnchorList
        /// </summary>
        public static ObservableCollection<AnchorPoints> ShowAnchorList = new ObservableCollection<AnchorPoints>();

        /// <summary>
        /// ScaleProperty
        /// </summary>
        public static readonly DependencyProperty ScaleProperty =
            DependencyProperty.Register("Scale", typeof(Transform), typeof(CurveGraphic), new UIPropertyMetadata(null));

        /// <summary>
        /// AnchorList
        /// </summary>
        public ObservableCollection<XElement> AnchorList
        {
            // Filled from the XML by CreateAnchorList; SetInsertPoint also appends at most one
            // pending element carrying a "TargetPoint" child, which RemoveTargetAnchor and the
            // next SetInsertPoint take out again.
            get { return _anchorList; }
            set { _anchorList = value; }
        }
        /// <summary>
        /// exp
        /// </summary>
        public MultiBindingExpression exp;
        /// <summary>
        /// beforeBounds
        /// </summary>
        private Rect beforeBounds = new Rect();


        /// <summary>
        /// selectAnchor ObservableCollection<AnchorPoints>
        /// </summary>
        public ObservableCollection<AnchorPoints> selectAnchor { get { return SelectAnchorList; } }

        /// <summary>
        /// showAnchor ObservableCollection<AnchorPoints>
        /// </summary>
        public ObservableCollection<AnchorPoints> showAnchor { get { return ShowAnchorList; } }

        #endregion

        /// <summary>
        /// CurveGraphic CreateCurve
        /// </summary>
        public static CurveGraphic CreateCurve { get; set; }


        /// <summary>
        /// GetCreateCurve
        /// </summary>
        /// <returns>return_description</returns>
        public CurveGraphic GetCreateCurve()
        {
            // Returns the static CreateCurve, which is whichever instance raised Loaded most
            // recently and is not necessarily this one.
            return CreateCurve;
        }


        /// <summary>
        /// CurveGraphic InitializeComponent
        /// </summary>
        /// <param name="i">int</param>
        public CurveGraphic(int i)
        {
            // Unlike the parameterless constructor, this hooks no Loaded handler, so exp stays
            // null and SetGeometryBounds returns without doing anything.
            InitializeComponent();
        }


        /// <summary>
        /// CurveGraphic
        /// </summary>
        public CurveGraphic()
        {
            InitializeComponent();
            // CurveGraphic_Loaded captures the figures binding and the starting size; until it
            // runs, SetGeometryBounds has nothing to update.
            this.Loaded += CurveGraphic_Loaded;
            hittestPath.Cursor = CursorController.Instance.TargetPointCursor;
        }


        /// <summary>
        /// Scale
        /// </summary>
        public Transform Scale
        {
            // Copied from scaleCanvas.RenderTransform once, in Loaded; a transform object assigned
            // to the canvas later is not picked up.
            get { return (Transform)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }


        /// <summary>
        /// Loaded event CurveGraphic_Loadeds
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void CurveGraphic_Loaded(object sender, RoutedEventArgs e)
        {
            var rXEl = this.DataContext as XElement;

            // This is the MultiBinding that produces geometry.Figures. Calling UpdateTarget on it
            // later forces the figures to be rebuilt after the XML changes.
            exp = BindingOperations.GetMultiBindingExpression(geometry, PathGeometry.FiguresProperty);
            // The stored size is the geometry's, the bounds the first anchor move measures growth from.
            beforeBounds = new Rect(XElementUtility.GetXElementWidthHeight(rXEl));
            // Every instance that loads overwrites this shared reference.
            CreateCurve = this;
            Scale = scaleCanvas.RenderTransform;

            // Zero skips the check. Otherwise the curve whose "PropertyId" equals the selector's
            // CaptureID adds itself to the selection as it loads.
            int captureID = SelectorUtility.GetInstance().CaptureID;
            if (captureID == 0) return;
            if (captureID == XElementUtility.XParserInt(rXEl, "PropertyId"))
            {
                SelectorUtility.GetInstance().AddSelectedItem(this as Graphic);
            }
        }


        /// <summary>
        /// OnPreviewMouseLeftButtonDown override
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // _prevPoint is taken before the timer fires; in multi-select mode the callback then
            // negates both of its coordinates.
            _prevPoint = XElementUtility.GetXElementTopLeft(this.DataContext as XElement);

            // A single click does not act at once: the callback waits on ClickWaitTimerUtility.
            // OnMouseDoubleClick stops that timer, so a double click that arrives in time runs
            // only the point-edit path.
            if (e.ClickCount == 1)
            {
                ClickWaitTimerUtility.Callback(curveGraphicTimer, this);
                ClickWaitTimerUtility.Start();
            }
        }


        /// <summary>
        /// Action curveGraphicTimer
        /// </summary>
        private static Action<object> curveGraphicTimer = (g) =>
        {
            // This static callback receives the clicked graphic as its argument. In multi-select
            // mode it selects the composite graphic, flips the sign of _prevPoint and stops. If a
            // decorator is already shown, it does nothing. Otherwise the toolbar state picks
            // resize or point editing, and any other state does nothing.
            var graphic = g as CurveGraphic;

            if (graphic.IsMultiSelectedMode())
            {
                graphic.SelectComplexGraphic(graphic.DataContext as XElement);
                graphic._prevPoint.X *= -1;
                graphic._prevPoint.Y *= -1;
                return;
            }

            if (graphic.ShowEditDecorator || graphic.ShowDecorator) return;

            if (GraphicToolbarState.Current() == GraphicToolbarState.Values.Resize)
                CurveGraphicUtility.ResizeMode(g as CurveGraphic);

        else if(GraphicToolbarState.Current() == GraphicToolbarState.Values.EditPoint)
                CurveGraphicUtility.EditMode(g as CurveGraphic);
        };


        /// <summary>
        /// MouseDoubleClick event OnMouseDoubleClick
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            ClickWaitTimerUtility.Stop();

            // Anchors are read from the XML only when the list is empty, so later double clicks
            // keep the existing entries, including a pending TargetPoint.
            if (AnchorList.Count == 0) CreateAnchorList();

            // A double click always enters point editing, whatever the toolbar showed before.
            CurveGraphicUtility.EditMode(this);
            CurveGraphicUtility.GraphicToolbarEditPoint();
        }


        /// <summary>
        /// MeasureOverride
        /// </summary>
        /// <param name="constraint">Size</param>
        /// <returns>Size</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Pass-through; all measuring is done by the base Graphic.
            return base.MeasureOverride(constraint);
        }


        /// <summary>
        /// Arrange
        /// </summary>
        /// <param name="arrangeBounds">Size</param>
        /// <returns>Size</returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Pass-through; all arranging is done by the base Graphic.
            return base.ArrangeOverride(arrangeBounds);
        }


        /// <summary>
        /// IsEditAnchorMode method IsEditAnchorMode
        /// </summary>
        private void IsEditAnchorMode()
        {
            // This acts only in drag-select mode, with the toolbar on EditPoint, "IsEditDecorate"
            // true, and an element carrying this curve's PropertyId among the selected documents.
            // Then this curve becomes the only selected item, drag-select mode ends, and both
            // shared anchor lists are emptied.
            if (!CurveGraphicUtility.DragSelectMode) return;

            XElement curve = this.DataContext as XElement;
            if (GraphicToolbarState.Current() != GraphicToolbarState.Values.EditPoint || !XElementUtility.XParserBool(curve, "IsEditDecorate")
                || MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1) return;

            string id = XElementUtility.GetXElemnetPropertyId(curve);
            var selectGraphic = MasterDesignViewModel.GetInstance().SelectedDocument.Where(x => XElementUtility.GetXElemnetPropertyId(x) == id);
            if (selectGraphic.Count() < 1) return;
            var XEl = selectGraphic.First();
            SelectorUtility.Instance.SelectedItems.Clear();
            SelectorUtility.Instance.SelectedItems.Add(this);

            CurveGraphicUtility.DragSelectMode = false;
            selectAnchor.Clear();
            showAnchor.Clear();
        }


        /// <summary>
        /// RefineSelectedItems override
        /// </summary>
        public override void RefineSelectedItems()
        {
            // The shared selected-anchor list is cleared before this curve becomes the sole
            // selected item.
            SelectAnchorList.Clear();
            SelectorUtility.GetInstance().SelectedItems.Clear();
            SelectorUtility.GetInstance().AddSelectedItem(this);
        }


        /// <summary>
        /// CreateAnchorList
        /// </summary>
        public void CreateAnchorList()
        {
            // Rebuilt from scratch: every "AnchorPoints" child of every "Curves" child, in
            // document order. For example, two Curves with 3 and 2 anchors give 5 entries, the
            // first curve's first.
            AnchorList.Clear();
            var rXEl = this.DataContext as XElement;

            var curve = from elem in rXEl.Elements("Curves")
                        select elem;
            var anchor = from elem in curve.Elements("AnchorPoints")
                         select elem;
            foreach (var item in anchor)
            {
                AnchorList.Add(item);
            }
        }


        /// <summary>
        /// SetGeometryBounds
        /// </summary>
        /// <param name="anchorMove">bool</param>
        public void SetGeometryBounds(bool anchorMove)
        {
            // Before Loaded exp is null, and a path with no Data has no bounds, so in either case
            // nothing is written.
            if (exp == null || targetPath == null) return;

            if (targetPath.Data != null)
            {
                var bounds = targetPath.Data.Bounds;
            }
            else
            {
                return;
            }

            var rXEl = this.DataContext as XElement;

            Rect mBounds = targetPath.Data.Bounds;

            Point scaleP = XElementUtility.GetXElementScaleXY(this.DataContext as XElement);
            CurveGraphicUtility.PointZeroChange(ref rXEl, mBounds.TopLeft);

            double oX = 0, oY = 0;

            // Left/Top are read after PointZeroChange, which has been handed the geometry's
            // top-left.
            double left = XElementUtility.XParserDouble(rXEl, "Left");
            double top = XElementUtility.XParserDouble(rXEl, "Top");
            // The geometry's offset from its own origin is added to Left/Top. With anchorMove
            // false, oX and spX stay 0, so Left 100 with bounds X 12 becomes 112.
            double revX = mBounds.X;
            double revY = mBounds.Y;


            double spX = 0, spY = 0;
            // The flip, rotation and skew corrections below apply only after an anchor move; the
            // re-fit in CreateRenderedXElement passes false.
            if (anchorMove)
            {
                // For a horizontally mirrored curve, oX = before width − new right − new left. For
                // example, width 100 and new bounds 0..120 give oX = −20.
                if (scaleP.X < 0)
                {
                    oX += beforeBounds.Width - mBounds.Right;
                    oX -= mBounds.Left;
                }
                if (scaleP.Y < 0)
                {
                    oY += beforeBounds.Height - mBounds.Bottom;
                    oY -= mBounds.Top;
                }


                // This is how much the bounds grew since the last fit; width 100 → 120 gives
                // gapWidth 20.
                double gapWidth = mBounds.Width - beforeBounds.Width;
                double gapHeight = mBounds.Height - beforeBounds.Height;


                double degree = XElementUtility.XParserDouble(rXEl, "RotateAngle");
                double radian = degree * System.Math.PI / 180;

                // Each term is multiplied by the matching scale component. With
                // RenderTransformOrigin (0,0), the last two pairs vanish. At 90° with Top 10, Left
                // 0 and scale 1, sin(−90°) = −1 and cos = 0, so spX = 10 and spY = 10, and the
                // curve is placed 10 left and 10 up.
                if (radian != 0)
                {
                    spX -= (mBounds.Top * System.Math.Sin(-radian) - this.RenderTransformOrigin.Y * mBounds.Top * Math.Sin(-radian)) * scaleP.Y;
                    spY += (mBounds.Top - (mBounds.Top * System.Math.Cos(-radian) + this.RenderTransformOrigin.Y * mBounds.Top * (1 - System.Math.Cos(-radian)))) * scaleP.Y;

                    spX += (mBounds.Left - (mBounds.Left * System.Math.Cos(radian) + this.RenderTransformOrigin.X * mBounds.Left * (1 - System.Math.Cos(radian)))) * scaleP.X;
                    spY -= (mBounds.Left * System.Math.Sin(radian) - this.RenderTransformOrigin.X * mBounds.Left * System.Math.Sin(radian)) * scaleP.X;

                    spX -= (mBounds.Top + gapHeight) * this.RenderTransformOrigin.Y * Math.Sin(-radian) * scaleP.Y;
                    spY += (mBounds.Top + gapHeight) * this.RenderTransformOrigin.Y * (1 - Math.Cos(-radian)) * scaleP.Y;

                    spX += (mBounds.Left + gapWidth) * this.RenderTransformOrigin.X * (1 - Math.Cos(radian)) * scaleP.X;
                    spY -= (mBounds.Left + gapWidth) * this.RenderTransformOrigin.X * Math.Sin(radian) * scaleP.X;
                }


                // This uses the rotation radian from above; at 0° rotation cos is 1 and sin is 0,
                // so only spX changes. With skew 45°, origin Y 0.5, Top 10, no growth and scale 1,
                // each spX line subtracts about 5, giving spX ≈ −10 and moving Left about 10
                // right.
                double skewDegree = XElementUtility.XParserDouble(rXEl, "SkewAngle");
                double skewRadian = skewDegree * System.Math.PI / 180;

                if (skewRadian != 0)
                {
                    spX -= mBounds.Top * this.RenderTransformOrigin.Y * System.Math.Tan(skewRadian) * System.Math.Cos(radian) * scaleP.Y;
                    spY -= mBounds.Top * this.RenderTransformOrigin.Y * System.Math.Tan(skewRadian) * System.Math.Sin(radian) * scaleP.Y;

                    spX -= (mBounds.Top + gapHeight) * this.RenderTransformOrigin.Y * System.Math.Tan(skewRadian) * System.Math.Cos(radian) * scaleP.Y;
                    spY -= (mBounds.Top + gapHeight) * this.RenderTransformOrigin.Y * System.Math.Tan(skewRadian) * System.Math.Sin(radian) * scaleP.Y;
                }
            }
            // Position and size are written before UpdateTarget, so the refreshed figures are
            // built from the new values.
            XElementUtility.SetXElementTopLeft(rXEl, left + revX + oX - spX, top + revY + oY - spY);
            XElementUtility.SetXElementWidthHeight(rXEl, mBounds.Width, mBounds.Height);
            exp.UpdateTarget();
            // This is kept so the next anchor move can measure how much the bounds grew. Until the
            // first call it holds the size stored when the curve loaded.
            beforeBounds = mBounds;
        }


        /// <summary>
        /// CreateRenderedXElement
        /// </summary>
        public void CreateRenderedXElement()
        {
            // This writes the geometry transform into the anchor XML. Each figure starts at the
            // next "Curves" element. Within a figure, each PolyBezierSegment takes the following
            // sibling without checking its name.
            var matrix = targetPath.Data.Transform;

            PathFigureCollection pathCollection = geometry.Figures;
            var rXEl = this.DataContext as XElement;
            var curveElement = rXEl.FirstNode as XElement;

            if (pathCollection == null || rXEl == null || curveElement == null) return;

            foreach (var figure in pathCollection)
            {
                while (curveElement.Name != "Curves")
                {
                    curveElement = curveElement.NextNode as XElement;
                    if (curveElement == null) return;
                }
                foreach (PolyBezierSegment segment in figure.Segments)
                {
                    var pointEl = curveElement.FirstNode as XElement;
                    int cElemCount = curveElement.Nodes().Count();
                    // Points are read as pairs of handles around an end point. For 6 points: i=0
                    // gives the start anchor with its back handle from point 0. i=1 gives front 1,
                    // anchor 2 and back 3, then i jumps to 4. i=4 equals Count−2, giving front 4
                    // and anchor 5. That makes three anchors in all.
                    for (int i = 0; i < segment.Points.Count; i++)
                    {
                        Point front = new Point(0, 0);
                        Point current = new Point(0, 0);
                        Point back = new Point(0, 0);
                        if (i == 0)
                        {
                            var start = matrix.Transform(figure.StartPoint);
                            var next = matrix.Transform(segment.Points[i]);

                            current = start;
                            back = BezierUtilty.ReOffsetP(next, start);

                        }
                        else if (i == segment.Points.Count - 2)
                        {
                            var prev = matrix.Transform(segment.Points[i]);
                            var next = matrix.Transform(segment.Points[i + 1]);

                            front = BezierUtilty.ReOffsetP(prev, next);
                            current = next;
                            i++;
                        }
                        else
                        {
                            var next = matrix.Transform(segment.Points[i + 1]);
                            var nnext = matrix.Transform(segment.Points[i + 2]);
                            var prev = matrix.Transform(segment.Points[i]);

                            front = BezierUtilty.ReOffsetP(prev, next);
                            current = next;
                            back = BezierUtilty.ReOffsetP(nnext, next);
                            i = i + 2;
                        }

                        // If the Curves element has fewer anchor elements than the points need,
                        // the remaining points are not written.
                        if (pointEl == null) break;
                        CurveGraphicUtility.SetCurvePointXElement(pointEl, new[] { front, current, back });
                        pointEl = pointEl.NextNode as XElement;
                    }

                    // CollectClosedCurvePoint runs on each Curves element once its points have
                    // been written.
                    CurveGraphicUtility.CollectClosedCurvePoint(curveElement);

                    curveElement = curveElement.NextNode as XElement;
                }
            }
            // The points in the XML now already include the transform, so it is reset to Identity
            // to stop it applying on top of them. The bounds are then re-fitted without rotation
            // or skew correction.
            targetPath.Data.Transform = System.Windows.Media.Transform.Identity;
            SetGeometryBounds(false);
        }


        /// <summary>
        /// ShowSideAnchors
        /// </summary>
        /// <param name="anchor">XElement</param>
        /// <param name="mode">int</param>
        public void ShowSideAnchors(XElement anchor, int mode)
        {
            // This does nothing unless the adorner is a CurveAdorner. It hides and clears the
            // shown anchors first, then shows side anchors for each selected anchor using that
            // anchor's own SelectedShow.
            if (adorner == null) return;
            if (!(adorner is CurveAdorner)) return;

            HideAnchorPoints(showAnchor);
            showAnchor.Clear();
            
            foreach (var item in selectAnchor)
            {
                CurveAdorner curveAdorner = adorner as CurveAdorner;
                curveAdorner.ShowSideAnchors(item.DataContext as XElement, (int)item.SelectedShow);
            }
        }

        /// <summary>
        /// ShowFirstAnchors
        /// </summary>
        /// <param name="anchor">XElement</param>
        public void ShowFirstAnchors(XElement anchor)
        {
            // Same guard as above: the call is forwarded only to a CurveAdorner.
            if (adorner == null) return;
            if (!(adorner is CurveAdorner)) return;

            var curveAdorner = adorner as CurveAdorner;
            curveAdorner.ShowFirstAnchors(anchor);
        }

        /// <summary>
        /// ShowAnchor
        /// </summary>
        /// <param name="anchor">XElement</param>
        public void ShowAnchor(XElement anchor)
        {
            // Same guard as above: the call is forwarded only to a CurveAdorner.
            if (adorner == null) return;
            if (!(adorner is CurveAdorner)) return;

            var curveAdorner = adorner as CurveAdorner;
            curveAdorner.ShowAnchor(anchor);
        }

        /// <summary>
        /// TrasparentFillAnchor
        /// </summary>
        /// <param name="anchor">XElement</param>
        public void TrasparentFillAnchor(XElement anchor)
        {
            // Same guard as above: the call is forwarded only to a CurveAdorner.
            if (adorner == null) return;
            if (!(adorner is CurveAdorner)) return;

            var curveAdorner = adorner as CurveAdorner;
            curveAdorner.TransparentFillAnchor(anchor);
        }


        /// <summary>
        /// HideAnchorPoints
        /// </summary>
        /// <param name="collection">ObservableCollection<AnchorPoints></param>
        private void HideAnchorPoints(ObservableCollection<AnchorPoints> collection)
        {
            // This hides any visible front or back handle with its thumb, deselects the anchor and
            // resets SelectedShow to None. It does not remove items; callers clear the collection
            // afterwards.
            foreach (var item in collection)
            {
                if (item.front.Visibility == Visibility.Visible)
                    item.SetHandleVisible(item.front, item.frontThumb, System.Windows.Visibility.Hidden);
                if (item.back.Visibility == Visibility.Visible)
                    item.SetHandleVisible(item.back, item.backThumb, System.Windows.Visibility.Hidden);

                Selector.SetIsSelected(item, false);
                item.SelectedShow = AnchorPoints.ShowMode.None;
            }
        }


        /// <summary>
        /// GetGraphicPoints override
        /// </summary>
        /// <returns>PointCollection</returns>
        public override PointCollection GetGraphicPoints()
        {
            // Returns one point (ScaleX, ScaleY) when the geometry transform is a ScaleTransform,
            // and an empty collection otherwise.
            PointCollection points = new PointCollection();
            ScaleTransform scale = new ScaleTransform();
            scale.GetType();

            scale = targetPath.Data.Transform as ScaleTransform;
            if (scale != null)
            {
                Point p = new Point(scale.ScaleX, scale.ScaleY);
                points.Add(p);
            }

            return points;
        }


        /// <summary>
        /// GenerateGraphicRender override
        /// </summary>
        public override void GenerateGraphicRender()
        {
            // moveThumb receives the inverse of this control's render transform.
            if (moveThumb == null) return;
            moveThumb.InverseTransform = this.RenderTransform.Inverse as Transform;
        }


        /// <summary>
        /// ActiveHittestPath
        /// </summary>
        public void ActiveHittestPath()
        {
            // Hit testing moves from targetPath and moveThumb to hittestPath, whose clicks reach
            // SetInsertPoint. A transparent brush still takes hits in WPF, where a null stroke
            // would not.
            targetPath.IsHitTestVisible = false;
            targetPath.Stroke = new SolidColorBrush(Colors.Transparent);
            moveThumb.IsHitTestVisible = false;
            hittestPath.Visibility = Visibility.Visible;
            hittestPath.IsHitTestVisible = true;
            hittestPath.Cursor = CursorController.Instance.TargetPointCursor;
            if (hittestPath.Stroke == null)
                hittestPath.Stroke = new SolidColorBrush(Colors.Transparent);
        }


        /// <summary>
        /// DiactiveHittestPath
        /// </summary>
        public void DiactiveHittestPath()
        {
            // This reverses ActiveHittestPath: moveThumb takes hits again, and hittestPath is
            // hidden with a null stroke.
            targetPath.Stroke = null;
            targetPath.Cursor = null;
            targetPath.IsHitTestVisible = false;
            moveThumb.IsHitTestVisible = true;

            hittestPath.IsHitTestVisible = false;
            hittestPath.Cursor = null;
            hittestPath.Stroke = null;
            hittestPath.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// RemoveTargetAnchor method RemoveTargetAnchor
        /// </summary>
        public void RemoveTargetAnchor()
        {
            // Only the first TargetPoint entry is removed. The break is needed because changing an
            // ObservableCollection while enumerating it throws.
            foreach (var item in AnchorList)
            {
                if (item.Element("TargetPoint") != null)
                {
                    AnchorList.Remove(item);
                    break;
                }
            }
        }


        /// <summary>
        /// Mouse event hittestPath_MouseLeftButtonDown
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void hittestPath_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetInsertPoint();
        }


        /// <summary>
        /// SetInsertPoint method SetInsertPoint
        /// </summary>
        private void SetInsertPoint()
        {
            // Matches are copied into a list first; only the first one is removed before a new
            // pending point is computed.
            List<XElement> target = new List<XElement>(AnchorList.Where(x => x.Elements("TargetPoint").Count() > 0));

            if (target.Count > 0)
            {
                AnchorList.Remove(target[0]);
            }

            // The mouse position is in this control's coordinates, the same space the anchors and
            // the path geometry use.
            var mPoint = Mouse.GetPosition(this);

            var rXEl = this.DataContext as XElement;
            bool float_Check = false;
            int cIndex = 0, pIndex = 0;
            Point p1 = new Point(), p2 = new Point(), p3 = new Point(), p4 = new Point(), p5 = new Point(), p6 = new Point();

            var rXCurves = rXEl.Element("Curves");
            XElement curEl = null;

            // This walks every adjacent anchor pair in each Curves element, and then the next
            // sibling, and stops at the first span JudgmentInsertIndex accepts. pIndex is never
            // reset between curves: 4 anchors in the first curve plus a hit on the second pair of
            // the next gives pIndex 4.
            while (rXCurves != null)
            {
                curEl = rXCurves.FirstNode as XElement;
                if (curEl == null) break;

                while (curEl.NextNode != null)
                {
                    var nextEl = curEl.NextNode as XElement;

                    var path = this.targetPath;
                    var pGeo = path.Data as PathGeometry;

                    var ps = new PointCollection();

                    p1 = XElementUtility.GetXElementTopLeft(curEl);
                    p2 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(curEl, "BackX"), XElementUtility.XParserDouble(curEl, "BackY")), p1);
                    p3 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(curEl, "FrontX"), XElementUtility.XParserDouble(curEl, "FrontY")), p1);
                    p4 = XElementUtility.GetXElementTopLeft(curEl.NextNode as XElement);
                    p5 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(nextEl, "BackX"), XElementUtility.XParserDouble(nextEl, "BackY")), p4);
                    p6 = BezierUtilty.OffsetP(new Point(XElementUtility.XParserDouble(nextEl, "FrontX"), XElementUtility.XParserDouble(nextEl, "FrontY")), p4);

                    ps.Add(p2);
                    ps.Add(p3);
                    ps.Add(p1);
                    ps.Add(p5);
                    ps.Add(p6);
                    ps.Add(p4);

                    var check = PathSegmentDesigner.JudgmentInsertIndex(mPoint, pGeo, ps);

                    if (check) float_Check = true;
                    if (float_Check) break;

                    curEl = curEl.NextNode as XElement;
                    pIndex++;
                }

                if (float_Check) break;
                rXCurves = rXCurves.NextNode as XElement;
                cIndex++;
            }
            if (float_Check && curEl != null)
            {
                // The span is passed as curEl's anchor, its back handle, the next anchor's front
                // handle and the next anchor.
                PointCollection seqData = new PointCollection();

                seqData.Add(p1);
                seqData.Add(p2);
                seqData.Add(p6);
                seqData.Add(p4);

                double nearPoint = PathSegmentDesigner.GetNearPoint(seqData, mPoint);

                // ps[1] becomes the new anchor position, and ps[0] and ps[2] are stored relative
                // to it as its Front and Back offsets. If curEl is not in AnchorList, IndexOf
                // returns −1 and cEnd is 0.
                PointCollection ps= PathSegmentDesigner.SetInsertPoint(curEl.Parent, mPoint, curEl, pIndex, nearPoint);
                int cEnd = AnchorList.IndexOf(curEl) + 1;
                var targetPoint = BezierUtilty.CreateTargetPointXElement(ps[1], 1, cEnd, nearPoint);
                Point prev = BezierUtilty.ReOffsetP(ps[0], ps[1]);
                Point next = BezierUtilty.ReOffsetP(ps[2], ps[1]);
                targetPoint.SetAttributeValue("FrontX", prev.X);
                targetPoint.SetAttributeValue("FrontY", prev.Y);
                targetPoint.SetAttributeValue("BackX", next.X);
                targetPoint.SetAttributeValue("BackY", next.Y);

                // The pending point is appended to the end of AnchorList. The figures are
                // refreshed before SetGeometryBounds measures them, and then all shared anchor
                // selections are hidden and cleared.
                AnchorList.Add(targetPoint);

                exp.UpdateTarget();
                SetGeometryBounds(true);

                GenerateGraphicRender();
                HideAnchorPoints(SelectAnchorList);
                HideAnchorPoints(ShowAnchorList);
                SelectAnchorList.Clear();
                ShowAnchorList.Clear();
            }
        }
    }
}
