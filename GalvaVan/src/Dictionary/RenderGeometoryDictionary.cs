using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// The outline a move thumb draws (and is grabbed by) for each kind of graphic, in the
    /// graphic's box with the graphic's mirror, skew and rotation applied. The function gets the
    /// element, the points the graphic reports and the previous outline.
    /// </summary>
    public class RenderGeometoryDictionary : Dictionary<int, Func<XElement, PointCollection, Geometry, Geometry>>
    {
        private const int NoOutline = 0;
        private const int ShapeOutline = 1;
        private const int PointsOutline = 2;
        private const int CurveOutline = 3;
        private const int BoxOutline = 4;

        private static RenderGeometoryDictionary singleton = new RenderGeometoryDictionary();

        public static RenderGeometoryDictionary Instance
        {
            get { return singleton; }
        }

        private RenderGeometoryDictionary()
        {
            // Images are grabbed by the thumb's own bound rectangle.
            this.Add(NoOutline, (x, points, previous) => null);

            this.Add(ShapeOutline, (x, points, previous) =>
                Place(x, new PathGeometry(GraphicEditor.CreateLocalFigures(x))));

            // Stars and polygons report the vertices they are drawn with.
            this.Add(PointsOutline, (x, points, previous) =>
            {
                if (points == null || points.Count < 1) return null;
                return Place(x, new PathGeometry(GraphicEditor.ClosedPolygon(points)));
            });

            // While the curve is resized it reports its path's scale as the one point.
            this.Add(CurveOutline, (x, points, previous) =>
            {
                var geometry = new PathGeometry(GraphicEditor.CreateLocalFigures(x));
                Matrix matrix = Matrix.Identity;
                if (points != null && points.Count > 0)
                    matrix.Scale(points[0].X, points[0].Y);
                matrix.Append(GraphicEditor.CreateLocalMatrix(x));
                geometry.Transform = new MatrixTransform(matrix);
                return geometry;
            });

            this.Add(BoxOutline, (x, points, previous) =>
                Place(x, new RectangleGeometry(new Rect(XElementUtility.GetXElementWidthHeight(x)))));
        }

        public int GetKey(XElement xml)
        {
            switch (XElementUtility.GetAttribute(xml, XElementUtility.TypeName))
            {
                case "RectangleGraphic":
                case "EllipseGraphic":
                    return ShapeOutline;
                case "StarGraphic":
                case "PolygonGraphic":
                    return PointsOutline;
                case "CurveGraphic":
                    return CurveOutline;
                case "TextGraphic":
                    return BoxOutline;
            }
            return NoOutline;
        }

        private static Geometry Place(XElement x, Geometry geometry)
        {
            geometry.Transform = new MatrixTransform(GraphicEditor.CreateLocalMatrix(x));
            return geometry;
        }
    }
}
