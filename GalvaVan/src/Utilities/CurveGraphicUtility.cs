/*
 * Static helpers that switch a CurveGraphic between resize mode and anchor-edit mode, move anchor
 * points inside a curve's XElement, and build a CurveGraphic from raw anchor XML. Toolbar and
 * thumb changes go through the public static delegates SetSelectionState, SetEditPointState and
 * _setMultiThumb, which other code assigns. Each helper calls its delegate only when it is
 * non-null, so calls made before assignment do nothing. Selection state is shared through the
 * SelectorUtility and MasterDesignViewModel singletons.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Windows.Media;

namespace GalvaVan.Utilities
{
    public static class CurveGraphicUtility
    {
        public static System.Action SetSelectionState = null;
        public static System.Action SetEditPointState = null;
        /// <summary>
        /// Context bar key passed to SelectContextBar when a curve enters point-edit mode.
        /// </summary>
        static string ANCHOR = "AnchorPoints";

        public static bool DragSelectMode { get; set; }

        /// <summary>
        /// Puts the graphic into resize mode. The selector is reset, the graphic's element becomes
        /// the selected document with its decorator shown, and the context bar is chosen for that
        /// element. PreviousPoint is mirrored through the origin, e.g. (3, -4) becomes (-3, 4).
        /// </summary>
        public static void ResizeMode(CurveGraphic graphic)
        {
            SelectorUtility.Instance.AddSelectedItem(graphic);
            SelectorUtility.Instance.UnSelectedAllItems();
            MasterDesignViewModel.GetInstance().AddSelectedDocument(graphic.DataContext as XElement);
            XElementUtility.SetXElementIsDecorate(graphic.DataContext as XElement, true);
            graphic.PreviousPoint = new Point(-graphic.PreviousPoint.X, -graphic.PreviousPoint.Y);
            MasterDesignViewModel.GetInstance().SelectContextBar(graphic.DataContext as XElement);
        }

        public static void EditMode(CurveGraphic graphic)
        {
            SelectorUtility.Instance.UnSelectedAllItems();
            MasterDesignViewModel.GetInstance().AddSelectedDocument(graphic.DataContext as XElement);

            // The edit chrome lists AnchorList; a single click in point-edit mode comes here
            // without the double click's CreateAnchorList.
            if (graphic.AnchorList.Count == 0) graphic.CreateAnchorList();

            // When the graphic shows its resize decorator, that decorator is turned off before the
            // edit decorator is turned on.
            if (graphic.ShowDecorator)
            {
                XElementUtility.SetXElementIsDecorate(graphic.DataContext as XElement, false);
            }

            XElementUtility.SetXElementIsEditDecorate(graphic.DataContext as XElement, true);
            graphic.ActiveHittestPath();
            graphic.RemoveTargetAnchor();
            MasterDesignViewModel.GetInstance().SelectContextBar(ANCHOR);
        }

        /// <summary>
        /// Needs at least three points: p[0] is written as the first control point, p[1] as the
        /// anchor's top-left and p[2] as the second control point. With fewer points it throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static void SetCurvePointXElement(XElement xml, params Point[] p)
        {
            XElementUtility.SetXCurveControlPoint(xml, true, p[0]);
            XElementUtility.SetXElementTopLeft(xml, p[1]);
            XElementUtility.SetXCurveControlPoint(xml, false, p[2]);
        }

        /// <summary>
        /// Shifts every AnchorPoints descendant by minus origin, making the anchors relative to it.
        /// For example, an anchor at (10, 20) with origin (4, 5) moves to (6, 15).
        /// </summary>
        public static void PointZeroChange(ref XElement xml, Point origin)
        {
            var descendXml = xml.Descendants("AnchorPoints");

            foreach (var element in descendXml)
            {
                var point = XElementUtility.GetXElementTopLeft(element);
                XElementUtility.SetXElementTopLeft(element, point.X - origin.X, point.Y - origin.Y);

            }
        }

        #region Set Toolbar State


        /// <summary>
        /// 객체 선택모드로 설정
        /// </summary>
        public static void GraphicToolbarSelection()
        {
            if (SetSelectionState != null)
                SetSelectionState();
        }

        /// <summary>
        /// 객체 기준점 편집 모드로 설정
        /// </summary>
        public static void GraphicToolbarEditPoint()
        {
            if (SetEditPointState != null)
                SetEditPointState();
        }


        public static void SetMultiGraphicThumb()
        {
            if (_setMultiThumb != null)
            {
                _setMultiThumb();
            }
        }

        #endregion


        /// <summary>
        /// Builds a CurveGraphic from anchor XML. PointUtility.CreatePathPoint at scale 1 yields
        /// the points and their max corner. The first point starts the figure, and the rest become
        /// one PolyBezierSegment. The boundary runs from (0, 0) to that max corner. The anchors
        /// must yield at least one point, or First throws.
        /// </summary>
        public static CurveGraphic CreatePathFiguresRawXElement(XElement anchors)
        {
            PathFigure figure = new PathFigure();
            PolyBezierSegment polyBezier = new PolyBezierSegment();
            var elements = anchors.Elements();

            Point max = new Point();
            PointCollection datas = PointUtility.CreatePathPoint(anchors, 1, 1, ref max);
            figure.StartPoint = datas.First();
            datas.RemoveAt(0);
            polyBezier.Points = datas;
            figure.Segments.Add(polyBezier);
            Rect boundary = new Rect(new Point(0, 0), max);

            XElement body = GalvaVan.GraphicTool.GraphicCurveTool.Instance.PureCreateXElement(boundary, new PathFigureCollection { figure }, 0d, true);

            CurveGraphic curveGraphic = new CurveGraphic
            {
                DataContext = body,
            };

            // The same figure object is placed both in the element made by GraphicCurveTool and in
            // targetPath's geometry.
            curveGraphic.exp = System.Windows.Data.BindingOperations.GetMultiBindingExpression(curveGraphic.geometry, PathGeometry.FiguresProperty);
            curveGraphic.targetPath.Data = new PathGeometry { Figures = new PathFigureCollection { figure } };
            return curveGraphic;
        }

        /// <summary>
        /// 객체 Open/Close 변경 시 마지막 앵커 좌표 셋팅
        /// </summary>
        public static void CollectClosedCurvePoint(XElement curve)
        {
            // Only closed curves with child anchors are handled. Open curves, and curves with
            // neither a first nor a last node, are left unchanged.
            if (!XElementUtility.XParserBool(curve, "IsClosed") || curve.FirstNode == null && curve.LastNode == null)
            {
               return;
            }
            else
            {
                Point firstPoint = XElementUtility.GetXElementTopLeft(curve.FirstNode as XElement);
                Point lastPoint = XElementUtility.GetXElementTopLeft(curve.LastNode as XElement);
                // If the last anchor is not on the first one, it is moved there so the closed
                // outline ends where it starts. For example, with the first anchor at (0, 0) and
                // the last at (5, 1), the last moves to (0, 0).
                if (!(firstPoint.X == lastPoint.X && firstPoint.Y == lastPoint.Y))
                    XElementUtility.SetXElementTopLeft(curve.LastNode as XElement, firstPoint);
            }
        }

        #region Multi Object Curve 설정
        /// <summary>
        /// Callback run by SetMultiGraphicThumb. It stays null until other code assigns it.
        /// </summary>
        public static Action _setMultiThumb = null;
        #endregion
    }
}
