/*
 * Turns mouse input on a transparent overlay canvas into curve elements in the design document. In
 * click mode, the first click creates the element along with a trailing anchor that follows the
 * pointer. Each later click fixes that anchor and appends a new one. A click for which
 * BezierUtilty.MouseMoveFlag, given the previous click, returns true ends the curve. In freehand
 * mode, a polyline is recorded while the button is held, and on release the element's anchors are
 * replaced by curves fitted with CFitCurveAdapter. Both modes map panel points to document units
 * through the externally set zoom and offset, find the element again by its PropertyId in
 * ShapesDocument, and finish by putting the curve into anchor edit mode.
 */
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Linq;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using GalvaVan.Commands;
using DataPool;
using System.Printing;
using GraphicProcessorClr;

namespace GalvaVan.Thumbs
{
    public class DrawCurvePanel : Canvas
    {
        /// <summary>
        /// Factory registered below; it always hands back the single shared panel.
        /// </summary>
        public static Func<UIElement> func = () =>
        {
            // The panel is also asked for when it is taken away, by then another tool may be
            // published: only a curve command has a curve cursor.
            if (DesignCommandsGovernor.Instance.PublishedCommand is GalvaVan.Commands.DesignCommands.DesignCurveCommand)
            {
                string name = DesignCommandsGovernor.Instance.PublishedCommand.Name;
                CursorsDeliverer.CursorController.Instance.SetCurveCursor(name);
            }
            return Instance;
        };
        /// <summary>
        /// Initializing this static field registers the factory under key 4 of the dictionary; the
        /// stored value is whatever Register returns.
        /// </summary>
        public static readonly bool registerd
            = GalvaVan.Dictionary.TypeDictionary<System.Windows.UIElement, int>.Instance.Register(4, func);

        private static DrawCurvePanel instance;
        /// <summary>
        /// Created on first access and reused afterwards, so the drawing state in the instance
        /// fields carries over between uses of the panel.
        /// </summary>
        public static DrawCurvePanel Instance
        {
            get
            {
                if (instance == null) instance = new DrawCurvePanel(); 
                return instance;
            }
        }
        /// <summary>
        /// Canvas scale factor: a panel point p maps to the document point p / _zoom - _offset. For
        /// example, zoom 2 and offset (10,5) turn (100,50) into (40,20).
        /// </summary>
        protected double _zoom;
        public double Zoom
        {
            set { _zoom = value; }
        }
        /// <summary>
        /// Document-space offset, subtracted after dividing by the zoom and added back before
        /// multiplying in CreateSnapOffset.
        /// </summary>
        protected Point _offset = new Point();
        public Point Offset
        {
            set { _offset = value; }
        }
        public UIElement ItemControl 
        { private get; set; }

        /// <summary>
        /// Holds the last click in panel coordinates in click mode, and the press origin (0,0) in
        /// freehand mode; BezierUtilty.MouseMoveFlag compares against it.
        /// </summary>
        private Point _previousPoint;
        /// <summary>
        /// Panel position of the first click or press; all later points are made relative to it.
        /// </summary>
        private Point _ctlPoint;

        /// <summary>
        /// Panel-space shift between the first click and where grid snapping put the first anchor;
        /// ShrinkOrigin subtracts it so later anchors stay relative to the snapped anchor.
        /// </summary>
        private Point _snapOffset;
        /// <summary>
        /// PropertyId of the element being drawn, used by GetXElementFromDataModel; it is emptied
        /// when a curve is finished or dropped.
        /// </summary>
        private string _propertyId = "";

        /// <summary>
        /// Set by GetCurveGraphic from the selector and nulled by SetCurveGraphicCapture, so it
        /// refers to the current curve only after a successful GetCurveGraphic.
        /// </summary>
        private CurveGraphic _curveGraphic;

        /// <summary>
        /// curveFlag is false for DrawPolyLine and true for the other click tools; shiftFlag is the
        /// left Shift state read at the last click. Smooth handles are built only while the two
        /// differ.
        /// </summary>
        public bool curveFlag = true;
        public bool shiftFlag;
        public bool freehandFlag;
        /// <summary>
        /// Static; true from the first click or press until the curve is finished or dropped, and
        /// it decides whether a click starts a curve or extends it.
        /// </summary>
        public static bool _created = false;
        public bool Drawing;

        /// <summary>
        /// Freehand stroke in coordinates relative to the press, scaled to document units; it is
        /// passed to the curve fitter on release.
        /// </summary>
        private PathFigure _figure;
        private PolyLineSegment _polysegment;

        /// <summary>
        /// A transparent brush, rather than no background, makes the whole canvas receive mouse
        /// hits, and zero opacity keeps it invisible while still hit-testable.
        /// </summary>
        public DrawCurvePanel()
        {
            this.MouseLeftButtonDown += new MouseButtonEventHandler(DrawCurvePanel_MouseLeftButtonDown);

            Focusable = false;
            Opacity = 0;
            Background = Brushes.Transparent;
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            string name = DesignCommandsGovernor.Instance.PublishedCommand.Name;
            Cursor = CursorsDeliverer.CursorController.Instance.GetCurveCursor(name);
        }
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            var pos = e.GetPosition(this);
            // The cursor is cleared only when nothing in this panel is under the leave position,
            // so moving onto a child element keeps the curve cursor.
            if (InputHitTest(pos) == null)
            {
                GalvaVan.CursorsDeliverer.CursorController.Instance.ClearCursor();
            }
        }

        /// <summary>
        /// Routes a press: the DrawFreeHand command goes to the freehand path, and any other curve
        /// command goes to click-by-click drawing.
        /// </summary>
        void DrawCurvePanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var curveCommand = DesignCommandsGovernor.Instance.PublishedCommand as GalvaVan.Commands.DesignCommands.DesignCurveCommand;

            if (curveCommand.Name == "DrawFreeHand")
            {
                DrawFreeHand(e);
                return;
            }

            DrawCurve(e);
        }

        /// <summary>
        /// Ends a freehand stroke; it is subscribed only while a stroke is open and unsubscribed on
        /// both the fitted and the dropped path.
        /// </summary>
        void DrawCurvePanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A press released without a move has not fetched the new curve yet.
            if (!GetCurveGraphic()) return;

            // The recorded points become the figure's only segment before fitting.
            _figure.Segments.Add(_polysegment);

            PathFigureCollection figures = new PathFigureCollection();
            figures.Add(_figure);

            PathFigureCollection MediaCurves = new PathFigureCollection();
            CFitCurveAdapter fit = new CFitCurveAdapter();
            // A press released where it began gives nothing to fit: the stroke is taken back and
            // the panel lets the mouse go, ready for the next stroke.
            if (!fit.GenerateFitCurve(ref figures, ref MediaCurves))
            {
                MasterDesignDataModel.GetInstance().DesignDocument.Remove((XElement)_curveGraphic.DataContext);
                MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);
                _created = false;
                _propertyId = "";
                MouseMove -= DrawFreeHandPanel_MouseMove;
                MouseLeftButtonUp -= DrawCurvePanel_MouseLeftButtonUp;
                ReleaseMouseCapture();
                return;
            }

            // Fitted figures replace the stroke's anchors in the same element object, so the
            // graphic's binding is refreshed next.
            var xml = CreateCurveGraphic(MediaCurves, (XElement)_curveGraphic.DataContext);

            _curveGraphic.exp.UpdateTarget();
            _curveGraphic.SetGeometryBounds(false);
            _created = false;

            _propertyId = "";
            MouseMove -= DrawFreeHandPanel_MouseMove;
            MouseLeftButtonUp -= DrawCurvePanel_MouseLeftButtonUp;

            AnchorEditMode(xml);
            MasterDesignViewModel.GetInstance().AddSelectedDocument(xml);
            // Pairs with the SetPreviousDocument call made when the stroke began.
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            ReleaseMouseCapture();
        }

        /// <summary>
        /// Switches the finished curve to anchor editing: it selects it, builds its anchors, marks
        /// the element as edited, runs the _editAnchor callback and resets CaptureID to 0. It
        /// relies on _curveGraphic having been set by GetCurveGraphic.
        /// </summary>
        private void AnchorEditMode(XElement xml)
        {
            var curve = _curveGraphic;
            SelectorUtility.Instance.AddSelectedItem(curve);
            curve.CreateAnchorList();
            XElementUtility.SetXElementIsEditDecorate(xml, true);
            curve.ActiveHittestPath();
            curve.RemoveTargetAnchor();
            EditAnchor();
            SelectorUtility.GetInstance().CaptureID = 0;
        }

        private void DrawCurve(MouseEventArgs e)
        {
            Point currentPoint = e.GetPosition(this);

            // Checked before _previousPoint is overwritten, so the end test compares this click
            // with the one before it; while no curve is started, a click never ends one.
            if (BezierUtilty.MouseMoveFlag(_previousPoint, currentPoint) && _created)
            {
                _created = false;
                Drawing = false;
                DrawCurveFinish();
                ReleaseMouseCapture();
                return;
            }

            _previousPoint = currentPoint;
            double handlePoint = 0;

            // On the first click, the selection is cleared, the element created and the mouse
            // captured, so moves keep arriving even outside the panel.
            if (!_created)
            {
                SelectorUtility.Instance.UnSelectedAllItems();
                MasterDesignViewModel.GetInstance().SelectedDocument.Clear();
                DrawCurveStart(currentPoint, handlePoint);
                CaptureMouse();
                return;
            }
            DrawCurveSegment(currentPoint);
        }

        /// <summary>
        /// Moves the trailing anchor to the snapped pointer position and, for a smooth anchor, sets
        /// the handles of the anchor clicked last.
        /// </summary>
        private void DrawCurvePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!GetCurveGraphic()) return;

            Point point = ShrinkOrigin(e.GetPosition(this));
            Point conversion = ConversionAnchorOrigin(point);

            // _previousPoint is the last click in panel coordinates, so the pointer is compared in
            // the same coordinates.
            if (!BezierUtilty.MouseMoveFlag(_previousPoint, e.GetPosition(this)))
            {
                XElement xml = GetXElementFromDataModel();
                XElement curveElement = xml.Element("Curves").LastNode as XElement;

                // Needs three anchors: the one before, the clicked one whose handles change, and
                // the trailing one. Handles are set for the curve tool without Shift, or for the
                // polyline tool with Shift.
                if (xml.Element("Curves").Elements("AnchorPoints").Count() > 2 && curveFlag != shiftFlag)
                {
                    XElement firstElement = xml.Element("Curves").LastNode.PreviousNode as XElement;
                    XElement frontElement = xml.Element("Curves").LastNode.PreviousNode.PreviousNode as XElement;

                    Point prevPoint = new Point(XElementUtility.XParserDouble(frontElement, "Left")
                                                , XElementUtility.XParserDouble(frontElement, "Top"));

                    Point handleP = BezierUtilty.HandleP(point, prevPoint);

                    XElementUtility.SetXCurveControlPoint(firstElement, false, handleP);
                    // Offsetting by minus twice the handle negates it, so (3,-2) becomes (-3,2)
                    // and the two handles are mirrored about the anchor.
                    handleP.Offset(-2 * handleP.X, -2 * handleP.Y);
                    XElementUtility.SetXCurveControlPoint(firstElement, true, handleP);
                }
                // The trailing anchor follows the pointer; its position is relative to the first
                // anchor and snapped by ConversionAnchorOrigin.
                XElementUtility.SetXElementTopLeft(curveElement, conversion);
                _curveGraphic.exp.UpdateTarget();

                _curveGraphic.GenerateGraphicRender();
            }
        }

        /// <summary>
        /// Creates the element at the snapped first click and adds it to the design document with a
        /// second anchor at its own origin, which the move handler then drags.
        /// </summary>
        private void DrawCurveStart(Point currentPoint, double handlePoint)
        {
            var graphicComand = DesignCommandsGovernor.Instance.PublishedCommand as IGraphicCommand;
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            if (((GalvaVan.Commands.DesignCommands.DesignCurveCommand)graphicComand).Name == "DrawPolyLine")
            {
                curveFlag = false;
            }
            else
            {
                curveFlag = true;
            }
            _ctlPoint = currentPoint;

            //キャンバス倍率が100%でないとき
            currentPoint.X /= _zoom;
            currentPoint.Y /= _zoom;
            currentPoint.X -= _offset.X;
            currentPoint.Y -= _offset.Y;

            // Snapping happens in document units; CreateSnapOffset then records, in panel units,
            // how far the snap moved the point.
            Point setPoint = CurrentPositionUtility.Instance.Style.GetPosition(currentPoint
                                                , DataPool.DataPool.Instance.Preference.GridSpacing);

            var xml = graphicComand.CreateXElement(setPoint, new Point(handlePoint, handlePoint));

            // Clearing the cached graphic means GetCurveGraphic fails until the selector again
            // holds a CurveGraphic, so moves before that change nothing.
            SetCurveGraphicCapture(xml);

            MasterDesignDataModel.GetInstance().DesignDocument.Add(xml);
            xml.Element("Curves").Add(BezierUtilty.CreateNewXElement(new Point(0, 0), handlePoint));

            CreateSnapOffset(setPoint, currentPoint);

            _propertyId = XElementUtility.GetAttribute(xml, "PropertyId");

            _created = true;
            Drawing = true;

            MouseMove += new MouseEventHandler(DrawCurvePanel_MouseMove);
        }

        /// <summary>
        /// Handles a later click. When shiftFlag equals curveFlag, the anchor just fixed gets zero
        /// handles and becomes a corner; then a new trailing anchor is added at the click. The
        /// Shift state read here governs the move handler until the next click.
        /// </summary>
        private void DrawCurveSegment(Point currentPoint)
        {
            Point point = ShrinkOrigin(currentPoint);
            Point conversion = ConversionAnchorOrigin(point);
            XElement xml = GetXElementFromDataModel();

            shiftFlag = Keyboard.IsKeyDown(Key.LeftShift);

            if (shiftFlag == curveFlag)
            {
                XElement curveElement = xml.Element("Curves").LastNode as XElement;

                XElementUtility.SetXCurveControlPoint(curveElement, true, new Point(0, 0));
                XElementUtility.SetXCurveControlPoint(curveElement, false, new Point(0, 0));
            }

            xml.Element("Curves").Add(BezierUtilty.CreateNewXElement(conversion, 0));
        }

        /// <summary>
        /// Removes the trailing anchor the last click added, zeroes one handle at each open end,
        /// and puts the curve into anchor editing.
        /// </summary>
        private void DrawCurveFinish()
        {
            MouseMove -= DrawCurvePanel_MouseMove;
            // Both are reset so the next curve starts from a clean origin and snap.
            _previousPoint = new Point();
            _snapOffset = new Point();

            // backFlag picks one handle side for the first anchor; the last anchor gets the other
            // side.
            bool backFlag = true;

            XElement xml = GetXElementFromDataModel();
            //最後の重複したAnchorPointsを削除する
            xml.Element("Curves").LastNode.Remove();
            XElement lastElement = (XElement)xml.Element("Curves").LastNode;
            XElementUtility.SetXCurveControlPoint(lastElement, !backFlag, new Point(0, 0));
            XElement firstElement = (XElement)xml.Element("Curves").FirstNode;
            XElementUtility.SetXCurveControlPoint(firstElement, backFlag, new Point(0, 0));

            _curveGraphic.SetGeometryBounds(false);

            MasterDesignViewModel.GetInstance().AddSelectedDocument(xml);
            MasterDesignViewModel.GetInstance().SelectContextBar("AnchorPoints");
            _propertyId = "";

            AnchorEditMode(xml);
            // Pairs with the SetPreviousDocument call made when the curve started.
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }


        /// <summary>
        /// Starts a freehand stroke on a press; further presses while a stroke is open do nothing
        /// here. Unlike click mode, the start point is not grid-snapped.
        /// </summary>
        private void DrawFreeHand(MouseButtonEventArgs e)
        {
            if (!_created)
            {
                MasterDesignDataModel.GetInstance().SetPreviousDocument();
                SelectorUtility.Instance.UnSelectedAllItems();
                MasterDesignViewModel.GetInstance().SelectedDocument.Clear();

                var currentPoint = e.GetPosition(this);
                _ctlPoint = currentPoint;

                currentPoint.X /= _zoom;
                currentPoint.Y /= _zoom;
                currentPoint.X -= _offset.X;
                currentPoint.Y -= _offset.Y;
                // The moves are measured from the press in document units, so the press itself is
                // their origin.
                _previousPoint = new Point(0, 0);

                var graphicComand = DesignCommandsGovernor.Instance.PublishedCommand as IGraphicCommand;

                var xml = graphicComand.CreateXElement(currentPoint, new Point(0, 0));

                SetCurveGraphicCapture(xml);

                MasterDesignDataModel.GetInstance().DesignDocument.Add(xml);
                xml.Element("Curves").Add(BezierUtilty.CreateNewXElement(new Point(0, 0), 0));

                _propertyId = XElementUtility.GetAttribute(xml, "PropertyId");

                _created = true;
                // The polyline and figure start at the press, the origin of the relative
                // coordinates recorded on each move.
                _polysegment = new System.Windows.Media.PolyLineSegment();
                _figure = new System.Windows.Media.PathFigure()
                {
                    IsClosed = false,
                    StartPoint = new Point(0, 0)
                };
                MouseMove += new MouseEventHandler(DrawFreeHandPanel_MouseMove);
                // Release is subscribed only now, so a button-up ends only a stroke that this
                // press began.
                MouseLeftButtonUp += this.DrawCurvePanel_MouseLeftButtonUp;
                CaptureMouse();
            }
        }

        /// <summary>
        /// Records each move relative to the press in document units; for example, press (100,50),
        /// pointer (120,60) and zoom 2 give (10,5). Because _previousPoint stays at the origin
        /// throughout the stroke, MouseMoveFlag compares every point with the press, and its result
        /// decides whether a new anchor is added or the last anchor moved.
        /// </summary>
        private void DrawFreeHandPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!GetCurveGraphic()) return;


            Point currentPoint = e.GetPosition(this);

            currentPoint.Offset(-_ctlPoint.X, -_ctlPoint.Y);

            currentPoint.X /= _zoom;
            currentPoint.Y /= _zoom;

            XElement xml = GetXElementFromDataModel();
            XElement curveElement = xml.Element("Curves").LastNode as XElement;

            _polysegment.Points.Add(currentPoint);
            if (!BezierUtilty.MouseMoveFlag(_previousPoint, currentPoint))
            {
                // Anchors added during a freehand move get 1 as their handle argument, while
                // clicked anchors get 0.
                double startPoint = 1;
                xml.Element("Curves").Add(BezierUtilty.CreateNewXElement(currentPoint, startPoint));
            }
            else
            {
                curveElement.SetAttributeValue("Left", currentPoint.X);
                curveElement.SetAttributeValue("Top", currentPoint.Y);
            }
            _curveGraphic.exp.UpdateTarget();
            _curveGraphic.GenerateGraphicRender();
        }

        /// <summary>
        /// Succeeds only when the selector's first selected item is a CurveGraphic. On failure,
        /// _curveGraphic is left unchanged if nothing is selected, or null if the cast fails.
        /// </summary>
        private bool GetCurveGraphic()
        {
            if (SelectorUtility.GetInstance().SelectedItems.Count < 1) return false;

            _curveGraphic = SelectorUtility.GetInstance().SelectedItems[0] as CurveGraphic;
            if (_curveGraphic == null) return false;

            return true;
        }

        /// <summary>
        /// Drops the cached graphic so no earlier curve is used, points the selector's CaptureID at
        /// the new element's PropertyId, and clears its graphic items.
        /// </summary>
        private void SetCurveGraphicCapture(XElement xml)
        {
            _curveGraphic = null;
            SelectorUtility.GetInstance().CaptureID = XElementUtility.XParserInt(xml, "PropertyId");
            SelectorUtility.GetInstance().ClearGraphicItems();
        }

        /// <summary>
        /// Strips the element's Curves children and adds one per fitted figure; it returns the same
        /// element it was given.
        /// </summary>
        private XElement CreateCurveGraphic(PathFigureCollection figures, XElement element)
        {
            var xml = element;
            foreach (var curve in xml.Elements("Curves"))
            {
                curve.Remove();
            }

            // Each fitted figure becomes one Curves element; anchors keep the figure's
            // coordinates, relative to the curve's top-left.
            foreach (var figure in figures)
            {
                xml.Add(GalvaVan.GraphicTool.GraphicCurveTool.CreateCurvesXElement(figure, new Point(0, 0), 1d));
            }


            return xml;
        }
        /// <summary>
        /// Finds the drawn element in ShapesDocument by _propertyId, so it only works between the
        /// start of a curve and the point where _propertyId is emptied.
        /// </summary>
        private XElement GetXElementFromDataModel()
        {
            var index = MasterDesignDataModel.GetInstance().ShapesDocument.Index(_propertyId);
            return MasterDesignDataModel.GetInstance().ShapesDocument[index];
        }

        /// <summary>
        /// Snaps the magnitude and restores the sign, so snapping is symmetric about the first
        /// anchor; for example, (-12.5,7) is snapped as (12.5,7) and its X result is then negated.
        /// </summary>
        private Point ConversionAnchorOrigin(Point pos)
        {
            Point point = new Point(Math.Abs(pos.X), Math.Abs(pos.Y));
            point = CurrentPositionUtility.Instance.Style.GetPosition(point
                                                , DataPool.DataPool.Instance.Preference.GridSpacing);
            if (pos.X < 0)
            {
                point.X *= -1;
            }
            if (pos.Y < 0)
            {
                point.Y *= -1;
            }
            return point;
        }

        /// <summary>
        /// Turns a panel point into document units relative to the snapped first anchor. For
        /// example, with first click (101,51), snap offset (-1,-1), zoom 2 and pointer (121,61):
        /// (20,10) minus (-1,-1) is (21,11), halved to (10.5,5.5).
        /// </summary>
        private Point ShrinkOrigin(Point pos)
        {
            Point point = new Point(pos.X, pos.Y);
            point.Offset(-_ctlPoint.X, -_ctlPoint.Y);
            point.Offset(-_snapOffset.X, -_snapOffset.Y);
            point.X /= _zoom;
            point.Y /= _zoom;
            return point;
        }

        /// <summary>
        /// Stores how far snapping moved the first click, in panel units: the snapped point plus
        /// the offset, times the zoom and rounded, minus the click. For example, zoom 2, offset
        /// (10,5) and click (101,51) snapped to (40,20) give (100,50), so the result is (-1,-1). If
        /// the snap leaves X or Y unchanged, the offset is zero.
        /// </summary>
        private void CreateSnapOffset(Point setPoint, Point currentPoint)
        {
            if (setPoint.X != currentPoint.X && setPoint.Y != currentPoint.Y)
            {
                setPoint.X += _offset.X;
                setPoint.Y += _offset.Y;
                setPoint.X *= _zoom;
                setPoint.Y *= _zoom;
                _snapOffset = new Point(
                    Math.Round(setPoint.X, 0) - _ctlPoint.X,
                    Math.Round(setPoint.Y, 0) - _ctlPoint.Y);
                return;
            }

            _snapOffset = new Point(0, 0);
        }

        /// <summary>
        /// Callback run by EditAnchor once a curve enters anchor editing; while it is null, nothing
        /// happens.
        /// </summary>
        public Action _editAnchor;
        public void EditAnchor()
        {
            if (_editAnchor != null)
            {
                _editAnchor();
            }
        }
    }
}
