/*
 * Builds a graphic node's outline as path figures. Each graphic type has a builder that draws in a
 * box from (0,0) to (Width, Height). ToDesign then maps every point through the node's mirror,
 * skew and rotation about the box centre and its move to Left/Top, and reshapes each figure into
 * one PolyBezierSegment. Both CreateLocalFigures and the dictionary choose the builder by
 * GraphicTypeName.
 */
using GalvaVan.Converter;
using GalvaVan.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.GraphicTool
{
    /// <summary>
    /// Outlines of the vector graphics as bezier figures: in the graphic's own box (local), or
    /// placed on the design with its mirror, skew and rotation about the box centre applied.
    /// </summary>
    public static class GraphicEditor
    {
        /// <summary>
        /// GraphicTypeName → the graphic's outline in design coordinates, every figure one
        /// PolyBezierSegment.
        /// </summary>
        public static readonly Dictionary<string, Func<XElement, PathFigureCollection>> _extractionPathFigureDictionary
            = new Dictionary<string, Func<XElement, PathFigureCollection>>
            {
                { "RectangleGraphic", x => ToDesign(x, RectangleFigures(x)) },
                { "EllipseGraphic", x => ToDesign(x, EllipseFigures(x)) },
                { "StarGraphic", x => ToDesign(x, StarFigures(x)) },
                { "PolygonGraphic", x => ToDesign(x, PolygonFigures(x)) },
                { "CurveGraphic", x => ToDesign(x, CurveFigures(x)) },
                { "TextGraphic", x => ToDesign(x, TextFigures(x)) },
            };

        /// <summary>
        /// The outline in the graphic's own box, before any transform.
        /// </summary>
        public static PathFigureCollection CreateLocalFigures(XElement x)
        {
            // A type name that is not listed falls through to an empty collection.
            switch (XElementUtility.GetXGraphicTypeName(x))
            {
                case "RectangleGraphic": return RectangleFigures(x);
                case "EllipseGraphic": return EllipseFigures(x);
                case "StarGraphic": return StarFigures(x);
                case "PolygonGraphic": return PolygonFigures(x);
                case "CurveGraphic": return CurveFigures(x);
                case "TextGraphic": return TextFigures(x);
            }
            return new PathFigureCollection();
        }

        /// <summary>
        /// Local box → design: scale (mirror), skew and rotation about the box centre, then the
        /// move to Left/Top.
        /// </summary>
        public static Matrix CreateDesignMatrix(XElement x)
        {
            Point topLeft = XElementUtility.GetXElementTopLeft(x);
            Matrix matrix = CreateLocalMatrix(x);
            // The move is appended last, so rotation and skew still pivot on the box centre rather
            // than on the design position.
            matrix.Translate(topLeft.X, topLeft.Y);
            return matrix;
        }

        /// <summary>
        /// Scale (mirror), skew and rotation about the centre of the graphic's box, as the graphic
        /// is rendered in its own box.
        /// </summary>
        public static Matrix CreateLocalMatrix(XElement x)
        {
            Size size = XElementUtility.GetXElementWidthHeight(x);
            Point scale = XElementUtility.GetXElementScaleXY(x);
            double cx = size.Width / 2;
            double cy = size.Height / 2;

            Matrix matrix = Matrix.Identity;
            // WPF Matrix calls append, so the steps apply in call order. A negative scale mirrors
            // the box about its centre; for example, with Width 100 and ScaleX -1, x = 10 maps to
            // 90.
            matrix.ScaleAt(scale.X, scale.Y, cx, cy);
            matrix.Translate(-cx, -cy);
            // The box centre is moved to the origin so the skew shifts points horizontally by
            // their height above or below the centre, leaving the centre row in place.
            matrix.Skew(XElementUtility.GetXElementSkewAngle(x), 0);
            matrix.Translate(cx, cy);
            matrix.RotateAt(XElementUtility.GetXElementRotateAngle(x), cx, cy);
            return matrix;
        }

        private static PathFigureCollection ToDesign(XElement x, PathFigureCollection local)
        {
            Matrix matrix = CreateDesignMatrix(x);
            var result = new PathFigureCollection();
            foreach (var figure in local)
            {
                // Each figure comes back with every point mapped by the matrix and every segment
                // made cubic.
                result.Add(GraphicCurveTool.ToBezierFigure(figure, matrix));
            }
            return result;
        }

        private static PathFigureCollection RectangleFigures(XElement x)
        {
            Size size = XElementUtility.GetXElementWidthHeight(x);
            // The radii round the corners, and CreateFromGeometry turns the shape into editable
            // figures.
            var geometry = new RectangleGeometry(new Rect(size),
                XElementUtility.XParserDouble(x, XElementUtility.RectRadiusX),
                XElementUtility.XParserDouble(x, XElementUtility.RectRadiusY));
            return PathGeometry.CreateFromGeometry(geometry).Figures;
        }

        private static PathFigureCollection EllipseFigures(XElement x)
        {
            Size size = XElementUtility.GetXElementWidthHeight(x);
            return PathGeometry.CreateFromGeometry(new EllipseGeometry(new Rect(size))).Figures;
        }

        private static PathFigureCollection StarFigures(XElement x)
        {
            Size size = XElementUtility.GetXElementWidthHeight(x);
            var points = PolygonPointsUtility.MakeStarVertex(size,
                XElementUtility.XParserInt(x, XElementUtility.StarVertex),
                XElementUtility.XParserDouble(x, XElementUtility.StarTwist),
                XElementUtility.XParserPoint(x, XElementUtility.StarConcave));
            // The vertices are joined into one closed figure.
            return ClosedPolygon(points);
        }

        private static PathFigureCollection PolygonFigures(XElement x)
        {
            Size size = XElementUtility.GetXElementWidthHeight(x);
            var points = PolygonPointsUtility.MakePolygonVertex(size, XElementUtility.XParserInt(x, XElementUtility.PolygonVertex));
            return ClosedPolygon(points);
        }

        private static PathFigureCollection CurveFigures(XElement x)
        {
            // A null result from the converter becomes an empty collection, so callers can always
            // enumerate the result.
            return PathFigureConverter.CreatePathFigures(new Collection<XElement>(x.Elements("Curves").ToList()))
                   ?? new PathFigureCollection();
        }

        private static PathFigureCollection TextFigures(XElement x)
        {
            // The baseline is filled in by reference and not used here.
            double baseline = 0;
            return GraphicTextTool.ExtractPathGeometry(x, ref baseline).Figures;
        }

        public static PathFigureCollection ClosedPolygon(PointCollection points)
        {
            var figures = new PathFigureCollection();
            // With no points there is no figure. A single point gives a figure with an empty
            // PolyLineSegment.
            if (points.Count < 1) return figures;
            var figure = new PathFigure { StartPoint = points[0], IsClosed = true };
            // IsClosed supplies the edge from the last vertex back to the first, so that point is
            // not repeated.
            figure.Segments.Add(new PolyLineSegment(points.Skip(1), true));
            figures.Add(figure);
            return figures;
        }
    }
}
