/*
 * Turns an imported raster file, or a set of vector curves, into XML shape elements for the master
 * design model, sized to fit a target box. Each public builder first reads every PropertyId
 * already in the model's ShapesDocument, passes that list to PropertyIdUtility.MakeId and negates
 * the result to get the new element's id. The image builder only ever shrinks the bitmap and hands
 * element creation to GraphicImageTool. The curve builders instead compute a uniform scale from
 * geometry bounds and write the CurveGraphic attributes and colour children themselves. They hand
 * each figure to GraphicCurveTool and register each new id with the model through
 * AddDesignObjectNode before returning the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

using DataPool;
using DataPool.Graphic;
using DataPool.Graphic.VectorGraphic;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using GalvaVan.GraphicTool;
using System.Windows.Shapes;

namespace GalvaVan.Parsers
{
    /// <summary>
    /// Holds only static builders and keeps no state of its own; every public call reads the shared
    /// MasterDesignDataModel singleton, and the curve builders also write to it.
    /// </summary>
    public class Parser
    {
        #region ファイル指定
        /// <summary>
        /// Loads the bitmap so that its PixelWidth and PixelHeight can be read for scaling. new Uri
        /// needs an absolute path or URI, so a bare relative file name throws UriFormatException
        /// here.
        /// </summary>
        private static BitmapImage CreateImage(String filename)
        {
            BitmapImage image = new BitmapImage();
            // UriSource has to be set between BeginInit and EndInit; EndInit is what starts
            // loading from that source.
            image.BeginInit();
            image.UriSource = new Uri(filename);
            image.EndInit();
            return image;
        }
        #endregion

        #region 画像
        /// <summary>
        /// Builds one image element from a file, shrunk to fit the given size but never enlarged.
        /// The id, unique among the shapes of the design, is the one GraphicImageTool writes on the
        /// element and registers with the design model.
        /// </summary>
        public static List<XElement> CreateUIElementList(Point pnt, Size size, String filePath)
        {
            BitmapImage image = CreateImage(filePath);
            List<XElement> xml = new List<XElement>();
            List<int> idList = new List<int>();
            {
                MasterDesignDataModel model = MasterDesignDataModel.GetInstance();
                // Every shape already in the document must carry a PropertyId attribute holding an
                // integer; a missing attribute or a non-numeric value makes this loop throw before
                // anything is built.
                foreach (XElement element in model.ShapesDocument)
                { idList.Add(Int32.Parse(element.Attribute("PropertyId").Value)); }
            }
            // Only one element is made here, so the new id is not added back to the list.
            int id = -PropertyIdUtility.MakeId(idList);
            {
                {
                    double scaleX = 1;
                    {
                        double scaleY = 1;
                        {
                            // Each axis ratio stays 1 unless the box is smaller than the image on
                            // that axis, which keeps the image from being enlarged. Example: a
                            // 400x400 image in a 200x100 box gives scaleX 0.5 and scaleY 0.25.
                            if (size.Width < image.PixelWidth)
                            {
                                scaleX = size.Width / image.PixelWidth;
                            }
                            if (size.Height < image.PixelHeight)
                            {
                                scaleY = size.Height / image.PixelHeight;
                            }
                            {
                                // Taking the smaller ratio keeps the aspect ratio and fits both
                                // axes, so 0.5 and 0.25 give a 100x100 output. A 50x50 image in
                                // the same box keeps scale 1 and stays 50x50.
                                double scale = Math.Min(scaleX, scaleY);
                                {
                                    Size outSize = new Size(image.PixelWidth * scale, image.PixelHeight * scale);
                                    {
                                        Point pos = new Point(pnt.X, pnt.Y);
                                        // A non-zero point is treated as the wanted centre, so it
                                        // is moved up and left by half the output size: point
                                        // (300,200) with a 100x100 output gives top-left
                                        // (250,150). Exactly (0,0) is used unchanged as the
                                        // top-left corner.
                                        if ((pos.X != 0) || (pos.Y != 0))
                                        { pos.Offset(-outSize.Width / 2, -outSize.Height / 2); }
                                        {
                                            Point scaleMagnification = new Point(1, 1);
                                            {
                                                double angle = 0;
                                                {
                                                    // Only the file name, without its directory, is
                                                    // passed to the element, and the same zero angle
                                                    // fills both angle arguments.
                                                    XElement element = GraphicImageTool.CreateXElement(System.IO.Path.GetFileName(filePath),
                                                                                                       pos,
                                                                                                       outSize,
                                                                                                       scaleMagnification,
                                                                                                       angle,
                                                                                                       angle,
                                                                                                       false,
                                                                                                       false,
                                                                                                       true,
                                                                                                       id);
                                                    xml.Add(element);
                                                    // The returned list always holds exactly this one
                                                    // element.
                                                    return xml;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region カーブグラフィック
        /// <summary>
        /// Builds a single CurveGraphic element holding all the given figures, placed with its
        /// top-left at point and fitted into size. Here the scale has no upper limit of 1, so
        /// curves can be enlarged as well as shrunk.
        /// </summary>
        public static List<XElement> CreateCurveGraphics(Point point, Size size, PathFigureCollection curves)
        {
            List<XElement> list = new List<XElement>();
            MasterDesignDataModel model = MasterDesignDataModel.GetInstance();
            List<int> idList = new List<int>();
            foreach (XElement element in model.ShapesDocument)
            { idList.Add(Int32.Parse(element.Attribute("PropertyId").Value)); }
            int id = -PropertyIdUtility.MakeId(idList);
            {
                DataPool.App.AppSetting set = DataPool.DataPool.Instance.AppSetting;
                {
                    // The figures are gathered into one geometry only to measure their combined
                    // bounds; the geometry itself is never written out.
                    PathGeometry geometry = new PathGeometry();
                    foreach (PathFigure figure in curves)
                    { geometry.Figures.Add(figure); }
                    {
                        Rect bounds = geometry.Bounds;
                        {
                            // Example: bounds of 50x20 in a 200x100 box give scaleX 4, scaleY 5
                            // and scale 4, so Width 200 and Height 80. A zero-width bounds with a
                            // positive box width makes scaleX infinite, which leaves scaleY to
                            // decide.
                            double scaleX = size.Width / bounds.Width;
                            {
                                double scaleY = size.Height / bounds.Height;
                                {
                                    double scale = Math.Min(scaleX, scaleY);
                                    {
                                        // Position is taken straight from point with no centring.
                                        // Colours and gradient come from the application's default
                                        // settings, and FillType is set to no fill, so the curve
                                        // shows only its edge.
                                        XElement node = new XElement("CurveGraphic",
                                                                     new XAttribute("PropertyId", id),
                                                                     new XAttribute("Name", "Curve"),
                                                                     new XAttribute("GraphicTypeName", "CurveGraphic"),
                                                                     new XAttribute("Left", point.X),
                                                                     new XAttribute("Top", point.Y),
                                                                     new XAttribute("Center", "0,0"),
                                                                     new XAttribute("Width", bounds.Width * scale),
                                                                     new XAttribute("Height", bounds.Height * scale),
                                                                     new XAttribute("ScaleX", 1.0),
                                                                     new XAttribute("ScaleY", 1.0),
                                                                     new XAttribute("RotateAngle", 0.0),
                                                                     new XAttribute("SkewAngle", 0.0),
                                                                     new XAttribute("IsLocked", false),
                                                                     new XAttribute("IsVisible", true),
                                                                     new XAttribute("Opacity", 1.0),
                                                                     new XAttribute("IsKeepAspect", true),
                                                                     new XAttribute("IsHorizontalMirror", false),
                                                                     new XAttribute("IsVerticalMirror", false),
                                                                     new XAttribute("IsSelected", true),
                                                                     new XAttribute("IsEdge", true),
                                                                     new XAttribute("EdgeLineType", "SolidLine"),
                                                                     new XAttribute("EdgeWidth", 1.0),
                                                                     new XAttribute("FillType", VectorGraphicProperty.FillNone),
                                                                     XElementUtility.CreateSolidColorXElement("EdgeColors", set.GetDefaultLineColor()),
                                                                     XElementUtility.CreateSolidColorXElement("SolidFillColors", set.GetDefaultSolidFillColor()),
                                                                     XElementUtility.CreateGradationXElement("Gradations", set.GetDefaultGradation()),
                                                                     new XAttribute("IsDecorate", false),
                                                                     new XAttribute("IsEditDecorate", false));
                                        // Each figure becomes its own child of the single node, in
                                        // the order given.
                                        foreach (PathFigure figure in curves)
                                        {
                                            #region グラフィック
                                            // Anchors are made relative to the bounds and scaled
                                            // with their handles.
                                            node.Add(GraphicCurveTool.CreateCurvesXElement(figure, bounds.TopLeft, scale));
                                            #endregion
                                        }
                                        list.Add(node);
                                        // The id is registered only after the element is complete;
                                        // the name and type name passed here match the Name and
                                        // GraphicTypeName written on the element.
                                        model.AddDesignObjectNode(id, 3, "Curve", "CurveGraphic");
                                        return list;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds one CurveGraphic element per WPF Path, keeping each path's stroke and brushes.
        /// The whole group, not each path, is fitted into size with one shared scale, so the paths
        /// keep their layout relative to each other.
        /// </summary>
        public static List<XElement> CreateCurveGraphics(Point point, Size size, List<Path> paths)
        {
            List<XElement> list = new List<XElement>();

            DataPool.App.AppSetting set = DataPool.DataPool.Instance.AppSetting;
            // The list needs at least one path, since First throws on an empty sequence. Starting
            // from the first path's bounds and uniting every path's bounds, the first one included
            // again, gives the bounds of the whole group.
            Rect bounds = paths.First().Data.Bounds;
            foreach (Path path in paths)
            { bounds.Union(path.Data.Bounds); }
            {
                // Example: group bounds at (10,20) sized 100x50 in a 200x200 box give scaleX 2,
                // scaleY 4 and scale 2.
                double scaleX = size.Width / bounds.Width;
                {
                    double scaleY = size.Height / bounds.Height;
                    {
                        double scale = Math.Min(scaleX, scaleY);
                        {
                            List<int> idList = new List<int>();
                            {
                                MasterDesignDataModel model = MasterDesignDataModel.GetInstance();
                                foreach (XElement element in model.ShapesDocument)
                                { idList.Add(Int32.Parse(element.Attribute("PropertyId").Value)); }
                                foreach (Path item in paths)
                                {
                                    #region XElement
                                    // Each new id is added to the list at once, so the next MakeId
                                    // call in this loop also sees the ids handed out earlier in
                                    // this batch.
                                    int id = -PropertyIdUtility.MakeId(idList);
                                    idList.Add(id);
                                    Rect rect = item.Data.Bounds;
                                    // Offsets are measured from the group's top-left and then
                                    // scaled. With scale 2 and group bounds at (10,20), a path
                                    // whose bounds start at (60,30) gets left 100 and top 20, so
                                    // its Left is point.X + 100.
                                    double left = (rect.X - bounds.X) * scale;
                                    double top = (rect.Y - bounds.Y) * scale;
                                    bool isEdge = false;
                                    // An edge is recorded only when there is a stroke brush and a
                                    // positive thickness.
                                    if ((item.Stroke != null) && (item.StrokeThickness > 0))
                                    { isEdge = true; }

                                    // A null fill and any brush other than a solid colour or a
                                    // linear or radial gradient, an ImageBrush for example, all
                                    // stay at 0.
                                    int fillType = 0;
                                    if (item.Fill != null)
                                    {
                                        if (item.Fill is SolidColorBrush)
                                        { fillType = 1; }
                                        else if ((item.Fill is LinearGradientBrush) || (item.Fill is RadialGradientBrush))
                                        { fillType = 2; }
                                    }
                                    // EdgeWidth has a floor of 0.1, so a stroke of thickness 0 is
                                    // written as 0.1 while IsEdge is false. The colour and
                                    // gradient children are appended below rather than in this
                                    // constructor.
                                    XElement node = new XElement("CurveGraphic",
                                                                 new XAttribute("PropertyId", id),
                                                                 new XAttribute("Name", "Curve"),
                                                                 new XAttribute("GraphicTypeName", "CurveGraphic"),
                                                                 new XAttribute("Left", point.X + left),
                                                                 new XAttribute("Top", point.Y + top),
                                                                 new XAttribute("Center", "0,0"),
                                                                 new XAttribute("Width", rect.Width * scale),
                                                                 new XAttribute("Height", rect.Height * scale),
                                                                 new XAttribute("ScaleX", 1.0),
                                                                 new XAttribute("ScaleY", 1.0),
                                                                 new XAttribute("RotateAngle", 0.0),
                                                                 new XAttribute("SkewAngle", 0.0),
                                                                 new XAttribute("IsLocked", false),
                                                                 new XAttribute("IsVisible", true),
                                                                 new XAttribute("Opacity", 1.0),
                                                                 new XAttribute("IsKeepAspect", true),
                                                                 new XAttribute("IsHorizontalMirror", false),
                                                                 new XAttribute("IsVerticalMirror", false),
                                                                 new XAttribute("IsSelected", true),
                                                                 new XAttribute("IsEdge", isEdge),
                                                                 new XAttribute("EdgeLineType", "SolidLine"),
                                                                 new XAttribute("EdgeWidth", Math.Max(item.StrokeThickness, 0.1)),
                                                                 new XAttribute("FillType", fillType),
                                                                 new XAttribute("IsDecorate", false),
                                                                 new XAttribute("IsEditDecorate", false));
                                    {
                                        SolidColor edgeColor = null;
                                        // Only a solid stroke colour is carried over; gradient or
                                        // other stroke brushes, and paths without an edge, take
                                        // the default line colour from settings.
                                        if (isEdge && (item.Stroke is SolidColorBrush))
                                        {
                                            edgeColor = new SolidColor((item.Stroke as SolidColorBrush).Color, 0, "");
                                        }
                                        else
                                        {
                                            edgeColor = set.GetDefaultLineColor();
                                        }
                                        node.Add(XElementUtility.CreateSolidColorXElement("EdgeColors", edgeColor));
                                    }
                                    {
                                        // White is written whenever the fill is not a solid
                                        // colour, so every element still gets a SolidFillColors
                                        // child.
                                        Color solidFillColor = Colors.White;
                                        if ((fillType == 1) && (item.Fill is SolidColorBrush))
                                        { solidFillColor = (item.Fill as SolidColorBrush).Color; }
                                        node.Add(XElementUtility.CreateSolidColorXElement("SolidFillColors", new SolidColor(solidFillColor, 0, "")));
                                    }
                                    {
                                        // The defaults describe a horizontal white-to-gray
                                        // gradient across the middle of the shape. They are
                                        // written for non-gradient fills too, so every element has
                                        // a Gradations child.
                                        bool isStartDistance = true;
                                        Point startPos = new Point(0, 0.5);
                                        Point endPos = new Point(1, 0.5);
                                        Point origin = new Point(0.5, 0.5);
                                        List<ColorStop> stops = new List<ColorStop>();
                                        if (fillType == 2)
                                        {
                                            if (item.Fill is LinearGradientBrush)
                                            {
                                                LinearGradientBrush fill = item.Fill as LinearGradientBrush;
                                                // Linear gradients keep their own start and end
                                                // points, with isStartDistance true.
                                                isStartDistance = true;
                                                startPos = fill.StartPoint;
                                                endPos = fill.EndPoint;
                                                foreach (GradientStop stop in fill.GradientStops)
                                                { stops.Add(new ColorStop(stop.Color, stop.Offset)); }
                                            }
                                            else if (item.Fill is RadialGradientBrush)
                                            {
                                                RadialGradientBrush fill = item.Fill as RadialGradientBrush;
                                                // Radial gradients reuse the same fields in a
                                                // different way: startPos holds the centre, endPos
                                                // holds the two radii packed into a point, and
                                                // origin holds the gradient origin.
                                                isStartDistance = false;
                                                startPos = fill.Center;
                                                endPos = new Point(fill.RadiusX, fill.RadiusY);
                                                origin = fill.GradientOrigin;
                                                foreach (GradientStop stop in fill.GradientStops)
                                                { stops.Add(new ColorStop(stop.Color, stop.Offset)); }
                                            }
                                        }
                                        else
                                        {
                                            stops.Add(new ColorStop(Colors.White, 0));
                                            stops.Add(new ColorStop(Colors.Gray, 1));
                                        }
                                        node.Add(XElementUtility.CreateGradationXElement("Gradations",
                                                                                         new Gradation(isStartDistance, startPos, endPos, origin, stops)));
                                    }
                                    {
                                        // Each path's Data must be a PathGeometry; for any other
                                        // geometry type the as cast yields null and reading
                                        // Figures throws.
                                        PathFigureCollection collection = (item.Data as PathGeometry).Figures;
                                        foreach (PathFigure figure in collection)
                                        {
                                            #region グラフィック
                                            // Figures are made relative to this path's own bounds
                                            // rather than the group's, because the element's Left
                                            // and Top already carry its place in the group.
                                            node.Add(GraphicCurveTool.CreateCurvesXElement(figure, rect.TopLeft, scale));
                                            #endregion
                                        }
                                    }
                                    list.Add(node);
                                    // Each path is registered as soon as its element is built, so
                                    // if a later path throws, the earlier ones stay registered
                                    // with the model.
                                    model.AddDesignObjectNode(id, 3, "Curve", "CurveGraphic");
                                    #endregion
                                }
                                // The list is in the same order as paths, with one element for
                                // each path.
                                return list;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
