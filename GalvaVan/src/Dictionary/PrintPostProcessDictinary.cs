using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.Queries;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using OutputProcessorClr;
using PointCollection = System.Windows.Media.PointCollection;
using WpfColor = System.Windows.Media.Color;
using WpfMatrix = System.Windows.Media.Matrix;
using WpfPoint = System.Windows.Point;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Draws one shape of one copy on the open print page (CGdiplusOutputPage), by the shape's
    /// GraphicTypeName. The arguments are the shape converted to curves, the device units per
    /// millimetre, the page settings, and the Bézier points of each Curves element already in
    /// device units (PointUtility.CreatePathPoint). Shapes on a cut layer are drawn as hairlines
    /// in the CutContour colour, which the driver cuts instead of printing.
    /// </summary>
    public class PrintPostProcessDictinary : Dictionary<string, Action<XElement, double, PrintPostProcessStructure, List<PointCollection>>>
    {
        /// <summary>
        /// EdgeWidth is in points.
        /// </summary>
        private const double MillimetrePerPoint = 0.35277777777777775;

        private static PrintPostProcessDictinary singleton = new PrintPostProcessDictinary();

        public static PrintPostProcessDictinary Instance
        {
            get { return singleton; }
        }

        private PrintPostProcessDictinary()
        {
            Add("RectangleGraphic", DrawShape);
            Add("EllipseGraphic", DrawShape);
            Add("StarGraphic", DrawShape);
            Add("PolygonGraphic", DrawShape);
            Add("CurveGraphic", DrawShape);
            Add("TextGraphic", DrawShape);
            Add("ImageGraphic", DrawImage);
        }

        /// <summary>
        /// Places a shape in device units: its local coordinates moved to Left/Top, then scaled,
        /// skewed and rotated about its centre, in the order XElementUtility.CalcuateXBoundary uses.
        /// </summary>
        public static WpfMatrix ShapeMatrix(XElement x, double coefficient)
        {
            WpfPoint topLeft = x.GetXElementTopLeft();
            System.Windows.Size size = x.GetXElementWidthHeight();
            WpfPoint scale = x.GetXElementScaleXY();
            double cx = (topLeft.X + size.Width / 2) * coefficient;
            double cy = (topLeft.Y + size.Height / 2) * coefficient;

            WpfMatrix m = WpfMatrix.Identity;
            m.Translate(topLeft.X * coefficient, topLeft.Y * coefficient);
            m.ScaleAt(scale.X, scale.Y, cx, cy);
            m.Translate(-cx, -cy);
            m.Skew(x.GetXElementSkewAngle(), 0);
            m.Translate(cx, cy);
            m.RotateAt(x.GetXElementRotateAngle(), cx, cy);
            return m;
        }

        /// <summary>
        /// Scales the design for the copy and moves it to the copy's origin on the page.
        /// </summary>
        private static WpfMatrix CopyMatrix(PrintPostProcessStructure st, double coefficient)
        {
            WpfMatrix m = WpfMatrix.Identity;
            m.Scale(st.scale.X, st.scale.Y);
            m.Translate(st.pageOrigin.X * coefficient, st.pageOrigin.Y * coefficient);
            return m;
        }

        private static Matrix ToDrawing(WpfMatrix m)
        {
            return new Matrix((float)m.M11, (float)m.M12, (float)m.M21, (float)m.M22, (float)m.OffsetX, (float)m.OffsetY);
        }

        /// <summary>
        /// Keeps the drawing inside the page and inside the copy's own area, grown by how far a
        /// mitred edge of the given width may reach past the shape.
        /// </summary>
        private static void Clip(Graphics g, PrintPostProcessStructure st, double coefficient, float penWidth)
        {
            float grow = penWidth * (float)Math.Max(Math.Abs(st.scale.X), Math.Abs(st.scale.Y)) * 10f / 2f;
            RectangleF page = new RectangleF(0f, 0f, (float)st.pageSize.X, (float)st.pageSize.Y);
            RectangleF copy = new RectangleF((float)(st.pageOrigin.X * coefficient) - grow, (float)(st.pageOrigin.Y * coefficient) - grow,
                (float)st.outputSize.X + grow * 2f, (float)st.outputSize.Y + grow * 2f);
            g.SetClip(RectangleF.Intersect(page, copy));
        }

        private static bool IsCutLayer(int propertyId)
        {
            string name;
            return PreviewResourceNameDictionary.Instance.TryGetValue(FixedLayer.OutputType(propertyId), out name) && name == "Cut";
        }

        private static double GetOpacity(XElement x)
        {
            if (x.Attribute("Opacity") == null) return 1.0;
            return XElementUtility.XParserDouble(x, "Opacity");
        }

        private static Color ToDrawing(WpfColor color, double opacity)
        {
            return Color.FromArgb((int)Math.Round(color.A * Math.Max(0.0, Math.Min(1.0, opacity))), color.R, color.G, color.B);
        }

        /// <summary>
        /// The colour a colour element prints with. A spot colour (type 1 special, 2 silver)
        /// prints its output colour, which the driver knows; with ink mode 0 the driver has no
        /// spot colours, so the colour shown on screen is printed instead.
        /// </summary>
        private static Color PrintColor(XElement colorElement, int inkMode, double opacity)
        {
            WpfColor color = XElementUtility.XParserColor(colorElement, "Color");
            int type = XElementUtility.XParserInt(colorElement, "SpotColorType");
            string name = XElementUtility.GetAttribute(colorElement, "SpotColorName");
            if (type != 0 && name != "")
            {
                int start = CustomColorInfoHolder.SpecialColorStart;
                int count = CustomColorInfoHolder.SpecialColorCount;
                if (type - 1 == 1)
                {
                    start = CustomColorInfoHolder.SilverStart;
                    count = CustomColorInfoHolder.SilverCount;
                }
                for (int i = start; i < start + count; i++)
                {
                    CustomColorInfo info = CustomColorInfoHolder.Instance[i];
                    if (info.Name == name)
                    {
                        color = inkMode == 0 ? info.MixColor : info.OutputColor;
                        break;
                    }
                }
            }
            return ToDrawing(color, opacity);
        }

        /// <summary>
        /// One figure per Curves element; a closed one gets the closing Bézier from the last
        /// anchor's back handle to the first anchor's front handle.
        /// </summary>
        private static GraphicsPath CreatePath(XElement curves, double coefficient, List<PointCollection> points)
        {
            GraphicsPath path = new GraphicsPath(FillMode.Alternate);
            List<XElement> curveElements = curves.Elements("Curves").ToList();
            for (int k = 0; k < points.Count && k < curveElements.Count; k++)
            {
                PointCollection pc = points[k];
                if (pc.Count < 4) continue;
                List<PointF> bezier = pc.Select(p => new PointF((float)p.X, (float)p.Y)).ToList();
                XElement curve = curveElements[k];
                bool isClosed = XElementUtility.XParserBool(curve, "IsClosed");
                if (isClosed)
                {
                    WpfPoint back = PointUtility.OffsetPoint(pc[pc.Count - 1], curve.Elements().Last(), "BackX", "BackY", coefficient, coefficient);
                    WpfPoint front = PointUtility.OffsetPoint(pc[0], curve.Elements().First(), "FrontX", "FrontY", coefficient, coefficient);
                    bezier.Add(new PointF((float)back.X, (float)back.Y));
                    bezier.Add(new PointF((float)front.X, (float)front.Y));
                    bezier.Add(bezier[0]);
                }
                path.StartFigure();
                path.AddBeziers(bezier.ToArray());
                if (isClosed) path.CloseFigure();
            }
            return path;
        }

        private static void DrawShape(XElement curves, double coefficient, PrintPostProcessStructure st, List<PointCollection> points)
        {
            using (GraphicsPath path = CreatePath(curves, coefficient, points))
            {
                DrawPath(path, curves, coefficient, st);
            }
        }

        /// <summary>
        /// Draws a path in the shape's local device units, placed by the shape and the copy.
        /// </summary>
        private static void DrawPath(GraphicsPath path, XElement curves, double coefficient, PrintPostProcessStructure st)
        {
            Graphics g = CGdiplusOutputPage.Graphics;
            if (path.PointCount == 0) return;
            bool isCut = IsCutLayer(st.orignalID);
            bool isEdge = XElementUtility.GetXElementIsEdge(curves);
            float penWidth = (float)(XElementUtility.XParserDouble(curves, "EdgeWidth") * MillimetrePerPoint * coefficient);
            if (isCut || !isEdge) penWidth = 0f;

            GraphicsState state = g.Save();
            Clip(g, st, coefficient, penWidth);
            g.Transform = ToDrawing(ShapeMatrix(curves, coefficient) * CopyMatrix(st, coefficient));
            if (isCut)
            {
                WpfColor cutColor = CustomColorInfoHolder.Instance.Where(y => y.Name == "CutContour").First().OutputColor;
                using (Pen pen = new Pen(ToDrawing(cutColor, 1.0), 0f))
                {
                    g.DrawPath(pen, path);
                }
            }
            else
            {
                double opacity = GetOpacity(curves);
                Fill(g, path, curves, st.inkMode, opacity);
                if (isEdge)
                {
                    using (Pen pen = new Pen(PrintColor(curves.Element("EdgeColors"), st.inkMode, opacity), penWidth))
                    {
                        float[] dashes = GetDashPattern(curves);
                        if (dashes != null) pen.DashPattern = dashes;
                        g.DrawPath(pen, path);
                    }
                }
            }
            g.Restore(state);
        }

        /// <summary>
        /// The dash array of the edge line type, in pen widths; null for a solid line. The table
        /// belongs to the thread that built it, so it is read there.
        /// </summary>
        private static float[] GetDashPattern(XElement x)
        {
            System.Windows.Media.DoubleCollection dashes = LineStyleDictionary.Instance.GetItem(x);
            if (dashes == null) return null;
            Func<float[]> read = () => dashes.Select(d => (float)d).ToArray();
            float[] pattern = dashes.CheckAccess() ? read() : dashes.Dispatcher.Invoke(read);
            return pattern.Length > 0 ? pattern : null;
        }

        /// <summary>
        /// Fill type 1 fills with the solid colour, 2 with the gradation; others leave the shape
        /// unfilled.
        /// </summary>
        private static void Fill(Graphics g, GraphicsPath path, XElement x, int inkMode, double opacity)
        {
            int fillType = x.GetXElementFillType();
            if (fillType == 1)
            {
                using (SolidBrush brush = new SolidBrush(PrintColor(x.Element("SolidFillColors"), inkMode, opacity)))
                {
                    g.FillPath(brush, path);
                }
            }
            else if (fillType == 2)
            {
                FillGradation(g, path, x.Element("Gradations"), opacity);
            }
        }

        /// <summary>
        /// A gradation is laid out relative to the shape's own bounding box, as a WPF brush is
        /// by default, and keeps its end colours beyond its ends.
        /// </summary>
        private static void FillGradation(Graphics g, GraphicsPath path, XElement gradation, double opacity)
        {
            List<XElement> stopElements = XElementUtility.GetColorStops(gradation);
            if (stopElements == null) return;
            List<KeyValuePair<double, Color>> stops = stopElements
                .Select(s => new KeyValuePair<double, Color>(XElementUtility.XParserDouble(s, "Offset"), ToDrawing(XElementUtility.XParserColor(s, "Color"), opacity)))
                .OrderBy(s => s.Key).ToList();

            RectangleF box = path.GetBounds();
            if (box.Width <= 0 || box.Height <= 0) return;
            Matrix boxMatrix = new Matrix(box.Width, 0f, 0f, box.Height, box.X, box.Y);

            WpfPoint start = XElementUtility.XParserPoint(gradation, "StartPoint");
            WpfPoint end = XElementUtility.XParserPoint(gradation, "EndPoint");
            if (XElementUtility.XParserBool(gradation, "IsLinear"))
            {
                System.Windows.Vector axis = end - start;
                double length2 = axis.LengthSquared;
                if (length2 == 0)
                {
                    using (SolidBrush brush = new SolidBrush(stops[stops.Count - 1].Value))
                    {
                        g.FillPath(brush, path);
                    }
                    return;
                }
                // The brush runs over the whole unit box, so nothing of it repeats.
                double tMin = 0, tMax = 1;
                foreach (WpfPoint corner in new[] { new WpfPoint(0, 0), new WpfPoint(1, 0), new WpfPoint(0, 1), new WpfPoint(1, 1) })
                {
                    double t = ((corner - start) * axis) / length2;
                    tMin = Math.Min(tMin, t);
                    tMax = Math.Max(tMax, t);
                }
                WpfPoint p1 = start + axis * tMin;
                WpfPoint p2 = start + axis * tMax;
                using (LinearGradientBrush brush = new LinearGradientBrush(new PointF((float)p1.X, (float)p1.Y), new PointF((float)p2.X, (float)p2.Y), Color.Black, Color.White))
                {
                    brush.InterpolationColors = Blend(stops, t => (t - tMin) / (tMax - tMin));
                    brush.MultiplyTransform(boxMatrix, MatrixOrder.Append);
                    g.FillPath(brush, path);
                }
            }
            else
            {
                // StartPoint is the centre, EndPoint the two radii, Highlight the focus.
                WpfPoint highlight = XElementUtility.XParserPoint(gradation, "Highlight");
                using (SolidBrush outside = new SolidBrush(stops[stops.Count - 1].Value))
                {
                    g.FillPath(outside, path);
                }
                if (end.X <= 0 || end.Y <= 0) return;
                using (GraphicsPath ellipse = new GraphicsPath())
                {
                    ellipse.AddEllipse((float)(start.X - end.X), (float)(start.Y - end.Y), (float)(end.X * 2), (float)(end.Y * 2));
                    using (PathGradientBrush brush = new PathGradientBrush(ellipse))
                    {
                        brush.CenterPoint = new PointF((float)highlight.X, (float)highlight.Y);
                        // A path gradient counts from the rim (0) to the centre (1).
                        brush.InterpolationColors = Blend(stops, t => 1 - t);
                        brush.MultiplyTransform(boxMatrix, MatrixOrder.Append);
                        g.FillPath(brush, path);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the stops to brush positions, in order from 0 to 1, with the end colours carried
        /// out to 0 and 1.
        /// </summary>
        private static ColorBlend Blend(List<KeyValuePair<double, Color>> stops, Func<double, double> position)
        {
            List<KeyValuePair<float, Color>> mapped = stops
                .Select(s => new KeyValuePair<float, Color>((float)Math.Max(0.0, Math.Min(1.0, position(s.Key))), s.Value))
                .OrderBy(s => s.Key).ToList();
            if (mapped[0].Key > 0f) mapped.Insert(0, new KeyValuePair<float, Color>(0f, mapped[0].Value));
            if (mapped[mapped.Count - 1].Key < 1f) mapped.Add(new KeyValuePair<float, Color>(1f, mapped[mapped.Count - 1].Value));

            ColorBlend blend = new ColorBlend(mapped.Count);
            blend.Positions = mapped.Select(s => s.Key).ToArray();
            blend.Colors = mapped.Select(s => s.Value).ToArray();
            return blend;
        }

        /// <summary>
        /// Prints the picture of the original image element over its box; on a cut layer only its
        /// outline is cut.
        /// </summary>
        private static void DrawImage(XElement curves, double coefficient, PrintPostProcessStructure st, List<PointCollection> points)
        {
            if (IsCutLayer(st.orignalID))
            {
                // An image has no curves: its cut is its box, the outline its cut preview shows.
                System.Windows.Size box = curves.GetXElementWidthHeight();
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddRectangle(new RectangleF(0f, 0f, (float)(box.Width * coefficient), (float)(box.Height * coefficient)));
                    DrawPath(path, curves, coefficient, st);
                }
                return;
            }

            XElement image = MasterDesignDataModel.GetInstance().ShapesDocument.First(x => XElementUtility.XParserInt(x, "PropertyId") == st.orignalID);
            System.Windows.Size size = image.GetXElementWidthHeight();
            Graphics g = CGdiplusOutputPage.Graphics;
            using (Image picture = Image.FromFile(SpecialFolderUtility.UserImagesFolder() + image.GetAttribute("OriginalImagePath")))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                ColorMatrix colorMatrix = new ColorMatrix();
                colorMatrix.Matrix33 = (float)Math.Max(0.0, Math.Min(1.0, GetOpacity(image)));
                attributes.SetColorMatrix(colorMatrix);

                GraphicsState state = g.Save();
                Clip(g, st, coefficient, 0f);
                g.Transform = ToDrawing(ShapeMatrix(image, coefficient) * CopyMatrix(st, coefficient));
                float w = (float)(size.Width * coefficient);
                float h = (float)(size.Height * coefficient);
                PointF[] destination = { new PointF(0f, 0f), new PointF(w, 0f), new PointF(0f, h) };
                g.DrawImage(picture, destination, new RectangleF(0f, 0f, picture.Width, picture.Height), GraphicsUnit.Pixel, attributes);
                g.Restore(state);
            }
        }
    }
}
