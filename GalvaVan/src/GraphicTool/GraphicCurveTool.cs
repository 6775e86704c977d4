using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.GraphicTool
{
    /// <summary>
    /// Builds the XML node of a curve graphic: its attributes, colours and one "Curves" element per
    /// figure, each anchor holding its handles relative to itself.
    /// </summary>
    public class GraphicCurveTool
    {
        private static readonly GraphicCurveTool instance = new GraphicCurveTool();

        public static GraphicCurveTool Instance
        {
            get { return instance; }
        }

        private GraphicCurveTool()
        {
        }

        /// <summary>
        /// A curve at pnt, sized area.X by area.Y, holding one anchor at its origin whose handles
        /// are area.X long; the drawing panel appends the following anchors.
        /// </summary>
        public XElement CreateXElement(Point pnt, Point area)
        {
            var element = CreateBody(new Rect(pnt.X, pnt.Y, area.X, area.Y), 0d, true);
            var curves = new XElement("Curves", new XAttribute("IsClosed", false));
            curves.Add(BezierUtilty.CreateNewXElement(new Point(0, 0), area.X));
            element.Add(curves);
            RegisterNode(element);
            return element;
        }

        /// <summary>
        /// Same as PureCreateXElement, with the curve's node registered in the object tree.
        /// </summary>
        public XElement CreateXElement(Rect rect, PathFigureCollection figures, double center, bool keepAspect)
        {
            var element = PureCreateXElement(rect, figures, center, keepAspect);
            RegisterNode(element);
            return element;
        }

        /// <summary>
        /// A curve placed at rect, whose anchors are the figures' points taken relative to the
        /// rect's top-left. Nothing is registered.
        /// </summary>
        public XElement PureCreateXElement(Rect rect, PathFigureCollection figures, double center, bool keepAspect)
        {
            var element = CreateBody(rect, center, keepAspect);
            foreach (PathFigure figure in figures)
            {
                element.Add(CreateCurvesXElement(figure, rect.TopLeft, 1d));
            }
            return element;
        }

        /// <summary>
        /// One "Curves" element for a figure. Anchors are taken less origin and times scale; the
        /// handles are relative to their anchor and scaled alike. Every segment becomes cubic
        /// triples (handle, handle, point); a closed figure ends on its start point.
        /// </summary>
        public static XElement CreateCurvesXElement(PathFigure figure, Point origin, double scale)
        {
            PathFigure bezier = ToBezierFigure(figure, Matrix.Identity);
            List<Point> tmp = new List<Point>();
            // The start point is added twice so the first anchor's front handle sits on the anchor
            // itself; the last point is repeated for the last anchor's back handle.
            tmp.Add(bezier.StartPoint);
            tmp.Add(bezier.StartPoint);
            tmp.AddRange((bezier.Segments[0] as PolyBezierSegment).Points);
            tmp.Add(tmp.Last());

            XElement curveElement = new XElement("Curves", new XAttribute("IsClosed", figure.IsClosed));
            for (int i = 0; i + 2 < tmp.Count; )
            {
                Point frontPos = tmp[i++];
                Point anchorPos = tmp[i++];
                Point backPos = tmp[i++];
                frontPos.Offset(-anchorPos.X, -anchorPos.Y);
                backPos.Offset(-anchorPos.X, -anchorPos.Y);
                anchorPos.Offset(-origin.X, -origin.Y);
                anchorPos.X *= scale;
                anchorPos.Y *= scale;
                frontPos.X *= scale;
                frontPos.Y *= scale;
                backPos.X *= scale;
                backPos.Y *= scale;
                curveElement.Add(new XElement("AnchorPoints",
                                              new XAttribute("IsRelate", true),
                                              new XAttribute("Left", anchorPos.X),
                                              new XAttribute("Top", anchorPos.Y),
                                              new XAttribute("FrontX", frontPos.X),
                                              new XAttribute("FrontY", frontPos.Y),
                                              new XAttribute("BackX", backPos.X),
                                              new XAttribute("BackY", backPos.Y)));
            }
            return curveElement;
        }

        /// <summary>
        /// The figure as one PolyBezierSegment of cubic triples, its points mapped by matrix; a
        /// closed figure gets a last triple back to its start point.
        /// </summary>
        public static PathFigure ToBezierFigure(PathFigure figure, Matrix matrix)
        {
            List<Point> tmp = new List<Point>();
            Point current = figure.StartPoint;
            foreach (var segment in figure.Segments)
            {
                current = AddCubicPoints(tmp, current, segment);
            }
            if (figure.IsClosed && current != figure.StartPoint)
            {
                AddLine(tmp, current, figure.StartPoint);
            }

            var bezier = new PolyBezierSegment();
            foreach (var p in tmp)
            {
                bezier.Points.Add(matrix.Transform(p));
            }
            var result = new PathFigure { StartPoint = matrix.Transform(figure.StartPoint), IsClosed = figure.IsClosed };
            result.Segments.Add(bezier);
            return result;
        }

        /// <summary>
        /// Appends a segment as cubic triples and returns its end point. Straight parts get their
        /// handles on their end points; quadratics are raised to cubics; arcs are flattened.
        /// </summary>
        private static Point AddCubicPoints(List<Point> tmp, Point current, PathSegment segment)
        {
            if (segment is PolyBezierSegment)
            {
                foreach (Point p in (segment as PolyBezierSegment).Points)
                {
                    tmp.Add(p);
                    current = p;
                }
            }
            else if (segment is BezierSegment)
            {
                var bezier = segment as BezierSegment;
                tmp.Add(bezier.Point1);
                tmp.Add(bezier.Point2);
                tmp.Add(bezier.Point3);
                current = bezier.Point3;
            }
            else if (segment is LineSegment)
            {
                current = AddLine(tmp, current, (segment as LineSegment).Point);
            }
            else if (segment is PolyLineSegment)
            {
                foreach (Point p in (segment as PolyLineSegment).Points)
                {
                    current = AddLine(tmp, current, p);
                }
            }
            else if (segment is QuadraticBezierSegment)
            {
                var quadratic = segment as QuadraticBezierSegment;
                current = AddQuadratic(tmp, current, quadratic.Point1, quadratic.Point2);
            }
            else if (segment is PolyQuadraticBezierSegment)
            {
                var points = (segment as PolyQuadraticBezierSegment).Points;
                for (int i = 0; i + 1 < points.Count; i += 2)
                {
                    current = AddQuadratic(tmp, current, points[i], points[i + 1]);
                }
            }
            else if (segment is ArcSegment)
            {
                var arc = new PathGeometry(new[] { new PathFigure(current, new[] { segment.Clone() }, false) });
                foreach (PathFigure flat in arc.GetFlattenedPathGeometry().Figures)
                {
                    foreach (var part in flat.Segments)
                    {
                        current = AddCubicPoints(tmp, current, part);
                    }
                }
            }
            return current;
        }

        private static Point AddLine(List<Point> tmp, Point current, Point end)
        {
            tmp.Add(current);
            tmp.Add(end);
            tmp.Add(end);
            return end;
        }

        private static Point AddQuadratic(List<Point> tmp, Point current, Point control, Point end)
        {
            tmp.Add(current + (control - current) * 2d / 3d);
            tmp.Add(end + (control - end) * 2d / 3d);
            tmp.Add(end);
            return end;
        }

        private static XElement CreateBody(Rect rect, double center, bool keepAspect)
        {
            int id = GraphicToolInnerUtility.MakeId();
            DataPool.App.AppSetting set = DataPool.DataPool.Instance.AppSetting;
            return new XElement("CurveGraphic",
                                new XAttribute("PropertyId", id),
                                new XAttribute("Name", "Curve"),
                                new XAttribute("GraphicTypeName", "CurveGraphic"),
                                new XAttribute("Left", rect.X),
                                new XAttribute("Top", rect.Y),
                                new XAttribute("Center", center),
                                new XAttribute("Width", rect.Width),
                                new XAttribute("Height", rect.Height),
                                new XAttribute("ScaleX", 1.0),
                                new XAttribute("ScaleY", 1.0),
                                new XAttribute("RotateAngle", 0.0),
                                new XAttribute("SkewAngle", 0.0),
                                new XAttribute("IsLocked", false),
                                new XAttribute("IsVisible", true),
                                new XAttribute("Opacity", 1.0),
                                new XAttribute("IsKeepAspect", keepAspect),
                                new XAttribute("IsHorizontalMirror", false),
                                new XAttribute("IsVerticalMirror", false),
                                new XAttribute("IsEdge", set.DefaultLineEdge),
                                new XAttribute("EdgeLineType", "SolidLine"),
                                new XAttribute("EdgeWidth", 1.0),
                                new XAttribute("FillType", set.DefaultFillType),
                                XElementUtility.CreateSolidColorXElement("EdgeColors", set.GetDefaultLineColor()),
                                XElementUtility.CreateSolidColorXElement("SolidFillColors", set.GetDefaultSolidFillColor()),
                                XElementUtility.CreateGradationXElement("Gradations", set.GetDefaultGradation()),
                                new XAttribute("IsDecorate", false),
                                new XAttribute("IsEditDecorate", false));
        }

        private static void RegisterNode(XElement element)
        {
            MasterDesignDataModel.GetInstance().AddDesignObjectNode(
                XElementUtility.XParserInt(element, "PropertyId"), 3, "Curve", "CurveGraphic");
        }
    }
}
