/*
 * Builds and renders text graphics stored as LINQ to XML elements. Each text element keeps a guide
 * curve, one TextCharacters record per character and TextLines records. CreateXElement makes a new
 * text element whose curve is either supplied or a default straight segment. To render,
 * ExtractPathGeometry reads the element, CreaateFormattedText turns its Text into one formatted
 * glyph per character plus row lengths, and CreateRenderGeometry walks those glyphs, asking
 * CreateTrasformGroup for each glyph's position and angle along the curve. ExtractCurveXElement
 * turns that outline into a standalone curve element that carries the text's placement and
 * colours, and the static lastCharRightEdge couples successive CreateTrasformGroup calls, so
 * glyphs must be placed in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Xml.Linq;
using DataPool;
using GalvaVan.Utilities;
using GalvaVan.Graphic;
using GalvaVan.Graphic.TextCore;

namespace GalvaVan.GraphicTool
{
    /// <summary>
    /// All members are static; the only state is lastCharRightEdge, which every caller shares.
    /// </summary>
    public class GraphicTextTool
    {
        /// <summary>
        /// lastCharRightEdge holds the right edge of the last character placed on a curve. CreateTrasformGroup
        /// reads it for characters past the end of the path.
        /// </summary>
        static double lastCharRightEdge = 0d;
        /// <summary>
        /// Returns a selected, unlocked text element with empty Text, a 24 point font and a 200
        /// wide box, and sets propertyId to the new id it stores. The height is measured from a
        /// small Arial sample in the preferred language's culture. FitCurveState is 2 when a curve
        /// is given and 0 for the default straight curve, and it later decides which branch of
        /// CreateTrasformGroup places the glyphs. Edge colour and gradation come from the app
        /// settings, and the fill is solid black.
        /// </summary>
        public static XElement CreateXElement(System.Windows.Point pnt, System.Windows.Point area, XElement curve, out int propertyId)
        {
            propertyId = GraphicToolInnerUtility.MakeId();
            var setting = DataPool.DataPool.Instance.AppSetting;
            var formattedText = new FormattedText("ABCabcjq", new System.Globalization.CultureInfo(DataPool.DataPool.Instance.Preference.Language), FlowDirection.LeftToRight,
                    new Typeface("Arial"), 8.466666666666665, System.Windows.Media.Brushes.White);
            return new XElement("TextGraphic",
                new XAttribute("PropertyId", propertyId),
                new XAttribute("Name", "Text"), new XAttribute("GraphicTypeName", "TextGraphic"),
                new XAttribute("Text", ""), new XAttribute("FontPoint", 24d), new XAttribute("Top", pnt.Y), new XAttribute("Left", pnt.X),
                            new XAttribute("Center", "0,0"), new XAttribute("Width", 200d), new XAttribute("Height", formattedText.Height),
                    new XAttribute("ScaleX", 1d), new XAttribute("ScaleY", 1d), new XAttribute("RotateAngle", 0d), new XAttribute("SkewAngle", 0d), new XAttribute("IsLocked", false),
                    new XAttribute("IsVisible", true), new XAttribute("Opacity", 1d), new XAttribute("IsKeepAspect", true),
                    new XAttribute("IsHorizontalMirror", false), new XAttribute("IsVerticalMirror", true), new XAttribute("Whitespace", 0d),
                    new XAttribute("Linespace", 1d), new XAttribute("LineAlignType", 0), new XAttribute("CharWidth", 1d), new XAttribute("CharHeight", 1d),
                    new XAttribute("TextWeight", 1d), new XAttribute("FitCurveState", curve == null ? 0 : 2), new XAttribute("VerticalAligment", 0),
                    new XAttribute("IsOverlap", true), new XAttribute("IsSelected", true), new XAttribute("ShowResizeAdornerTrigger", false),
                    new XAttribute("IsEdge", false), new XAttribute("EdgeLineType", "SolidLine"), new XAttribute("EdgeWidth", 1d), new XAttribute("FillType", 1),
                    XElementUtility.CreateSolidColorXElement("EdgeColors", setting.GetDefaultLineColor()),
                    XElementUtility.CreateSolidColorXElement("SolidFillColors", new DataPool.Graphic.VectorGraphic.SolidColor() { Color = System.Windows.Media.Colors.Black }),
                    XElementUtility.CreateGradationXElement("Gradations", setting.GetDefaultGradation()),
                    CreateInnerCurve(curve, formattedText),
                    new XAttribute("IsDecorate", false), new XAttribute("IsEditDecorate", false));
        }

        /// <summary>
        /// Without a curve, returns a closed Curves element with two anchors and zero handles, at x
        /// 0 and x 250, both on the sample text's baseline, so the default guide is a horizontal
        /// line. A given curve is returned unchanged.
        /// </summary>
        private static XElement CreateInnerCurve(XElement curve, FormattedText buf)
        {
            if (null == curve)
            {
            return new XElement("Curves", new XAttribute("IsClosed", true),
                        new XElement("AnchorPoints", new XAttribute("IsRelate", true), new XAttribute("Left", 0d), new XAttribute("Top", buf.Baseline),
                        new XAttribute("FrontX", 0d), new XAttribute("FrontY", 0d), new XAttribute("BackX", 0d), new XAttribute("BackY", 0d)),
                        new XElement("AnchorPoints", new XAttribute("IsRelate", true), new XAttribute("Left", 250d), new XAttribute("Top", buf.Baseline),
                        new XAttribute("FrontX", 0d), new XAttribute("FrontY", 0d), new XAttribute("BackX", 0d), new XAttribute("BackY", 0d))
                        );
            }
            return curve;
        }

        /// <summary>
        /// Removes the character record at pos, counted over TextCharacters children only; a pos at
        /// or past the record count makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        public static void DeleteChar(XElement elememt, int pos)
        {
            elememt.Elements("TextCharacters").ElementAt(pos).Remove();
        }

        /// <summary>
        /// Adds the new record after the one at pos, so it takes index pos + 1 and later records
        /// shift by one; pos must name an existing record or ElementAt throws.
        /// </summary>
        public static void InsertChar(XElement elememt, int line, int pos, char c)
        {
            elememt.Elements("TextCharacters").ElementAt(pos).AddAfterSelf(CreateChar(c));
        }

        /// <summary>
        /// Makes sure there are TextLines records for the newline-separated lines, then appends one
        /// character record per char. When no TextLines exist only one is added; otherwise lines
        /// are added up to the split count, e.g. "a\nb" with one existing line adds one more,
        /// giving two. Existing lines are not removed when the text has fewer.
        /// </summary>
        public static void CreateChars(XElement elememt, string str)
        {
            var dest = str.Split('\n');
            if (elememt.Elements("TextLines").Count() < dest.Count())
            {
                if(elememt.Elements("TextLines").Count() == 0)
                    elememt.Add(CreateLine());
                else
                {
                    for (int i = elememt.Elements("TextLines").Count(); i < dest.Count(); i++)
                    {
                        elememt.Add(CreateLine());
                    }
                }
            }
            // One record per character, newlines included.
            foreach (var v in str)
                elememt.Add(CreateChar(v));
        }

        /// <summary>
        /// Builds a character record with Arial, black edge and fill, and ItalicType and BoldType
        /// of 0, which CreateTypeface reads as normal style and weight.
        /// </summary>
        public static XElement CreateChar(char c)
        {
            return
            new XElement("TextCharacters",
                         new XAttribute("FontName", "Arial"),
                         new XAttribute("Weight", 0.0),
                         new XAttribute("TextCharSpacing", 500.0),
                         new XAttribute("TextEdgeColor", "#FF000000"),
                         new XAttribute("TextFillColor", "#FF000000"),
                         new XAttribute("IsEctype", false),
                         new XAttribute("IsOpenFace", false),
                         new XAttribute("IsShadow", false),
                         new XAttribute("IsUnderlined", false),
                         new XAttribute("TextCharacter", c),
                         new XAttribute("ItalicType", 0),
                         new XAttribute("BoldType", 0)
            );
        }

        /// <summary>
        /// Builds a line record with left alignment, a TextLineSpacing of 100 and no head indent.
        /// </summary>
        public static XElement CreateLine()
        {
            return
            new XElement("TextLines",
                         new XAttribute("TextAlignType", DataPool.Graphic.VectorGraphic.TextLineProperty.TextAlignTypeEnum.Left),
                         new XAttribute("TextLineSpacing", 100),
                         new XAttribute("LineHeadIndent", 0)
            );
        }

        /// <summary>
        /// Renders the element's text along its first Curves child and returns the outline.
        /// baseline is set to the first glyph's row-0 baseline for the element's Linespace and
        /// FontPoint, and it is left unchanged when Text is empty. First throws when there is no
        /// Curves child.
        /// </summary>
        public static System.Windows.Media.PathGeometry ExtractPathGeometry(XElement element, ref double baseline)
        {
            var datacontext = new object[] { element.Elements("Curves") };
            var FontPoint = element.XParserDouble("FontPoint");
            var scale = new Size(element.XParserDouble("CharWidth"), element.XParserDouble("CharHeight"));
            // The guide curve is built at unit scale; CharWidth and CharHeight reach the glyphs
            // through CreateTrasformGroup instead.
            var path = CreatePathGeometry(element.Elements("Curves").First(), scale);
            List<TextOnPathCommon.Row_Info> length = new List<TextOnPathCommon.Row_Info>();
            List<TextOnPathFormattedText> buf = new List<TextOnPathFormattedText>();
            // Fills buf with one glyph per character of the Text attribute and length with row
            // data; each glyph takes its font from the TextCharacters record at the same index.
            CreaateFormattedText(element, element.GetAttribute("Text"), FontPoint, element.XParserDouble("Whitespace"), ref buf, ref length);
            if (buf.Count > 0)
                baseline = buf.First().CalcBaseLine(element.XParserDouble("Linespace"), FontPoint, 0);
            // The default sample text uses the font, italic and bold settings of the first
            // TextCharacters element.
            var typeface = CreateTypeface(element, ' ', 0);
            // A null collection tells CreateRenderGeometry not to record the per-glyph transforms.
            TransformCollection transformCollection = null;
            double scaleWidth = 0d, scaleHeight = 0d;

            // The path length is measured once here and passed in; a zero length makes
            // CreateRenderGeometry return null.
            return CreateRenderGeometry(path, buf, typeface, new Size(element.XParserDouble("CharWidth"), element.XParserDouble("CharHeight")),
                            ref transformCollection, element.XParserDouble("Linespace"), FontPoint,
                            TextOnPathBase.GetPathFigureLength(path.Figures.First()), element.XParserDouble("TextWeight"), element.GetXElementScaleXY(), element.GetXElementWidthHeight(), element.XParserInt("LineAlignType"),
                            length, element.XParserBool("IsOverlap"), element.XParserInt("FitCurveState"), element.XParserInt("VerticalAligment"), ref scaleWidth, ref scaleHeight);
        }

        /// <summary>
        /// Converts the rendered text into a curve element that keeps the text's transforms, edge
        /// and fill. With isPrint, the outline sits in a box from the origin to its own size, and
        /// the element takes the text's position and box size. Otherwise the box is the outline's
        /// bounds and the position is shifted by their offset, e.g. a text at (100, 50) whose
        /// bounds start at (3, -8) is placed at (103, 42).
        /// </summary>
        public static XElement ExtractCurveXElement(XElement element, bool isPrint)
        {
            double baseline = 0;
            var path = ExtractPathGeometry(element, ref baseline);
            XElement pathFigures = null;
            if (isPrint)
            {
                var rect = new Rect(new Point(0d, 0d), path.Bounds.Size);
                pathFigures = GraphicCurveTool.Instance.PureCreateXElement(rect, path.Figures, 0d, true);
                var pre = element.GetXElementTopLeft();
                pathFigures.SetXElementTopLeft(pre);
                var presize = element.GetXElementWidthHeight();
                pathFigures.SetXElementWidthHeight(presize.Width, presize.Height);
            }
            else
            {
                pathFigures = GraphicCurveTool.Instance.PureCreateXElement(path.Bounds, path.Figures, 0d, true);
                var pretop = element.GetXElementTopLeft();
                pathFigures.SetXElementTopLeft(new Point(pretop.X + path.Bounds.X, pretop.Y + path.Bounds.Y));
            }
            pathFigures.SetXElementRotateAngle(element.GetXElementRotateAngle());
            var scaleXY = element.GetXElementScaleXY();
            pathFigures.SetXElementScaleX(scaleXY.X);
            pathFigures.SetXElementScaleY(scaleXY.Y);
            pathFigures.SetXElementSkewAngle(element.GetXElementSkewAngle());
            pathFigures.SetAttribute("IsEdge", element.GetXElementIsEdge());
            pathFigures.SetAttribute("EdgeLineType", element.GetXElementEdgeLineType());
            pathFigures.SetAttribute("EdgeWidth", element.GetXElementEdgeWidth());
            pathFigures.SetAttribute("FillType", element.GetXElementFillType());
            var edgeColor = element.GetXElementEdgeColor();
            var fillColor = element.GetXElementSolidFillColor();
            var gradation = element.GetXElementGradation();

            // These three children are replaced rather than edited; each Remove needs the child to
            // exist, since Element returns null when it is absent.
            pathFigures.Element("EdgeColors").Remove();
            pathFigures.Element("SolidFillColors").Remove();
            pathFigures.Element("Gradations").Remove();

            pathFigures.Add(XElementUtility.CreateSolidColorXElement("EdgeColors", edgeColor));
            pathFigures.Add(XElementUtility.CreateSolidColorXElement("SolidFillColors", fillColor));
            pathFigures.Add(XElementUtility.CreateGradationXElement("Gradations", gradation));
            return pathFigures;
        }

        /// <summary>
        /// Builds a CurveGraphic from an anchor collection: the first point from CreatePathPoint
        /// becomes the figure's start and the rest form one PolyBezierSegment. The curve's element
        /// box runs from the origin to maxbound as CreatePathPoint reports it, and the same figure
        /// also becomes targetPath.Data. It returns null for a null collection, and an empty point
        /// list makes First throw.
        /// </summary>
        public static GalvaVan.Graphic.CurveGraphic CreatePathFiguresRawXElement(XElement collection, Size scale)
        {
            if (null == collection)
                return null;
            var curve = new GalvaVan.Graphic.CurveGraphic(1);
            var pathFigure = new PathFigure();
            var pathBeziersegment = new PolyBezierSegment();
            IEnumerable<XElement> CurveAnchpors = collection.Elements();
            Point maxbound = new Point();
            var anchorPointCollection = PointUtility.CreatePathPoint(collection, 1d, 1d, ref maxbound);
            pathFigure.StartPoint = anchorPointCollection.First();
            anchorPointCollection.RemoveAt(0);
            pathBeziersegment.Points = anchorPointCollection;
            pathFigure.Segments.Add(pathBeziersegment);
            Rect bound = new Rect(new Point(0d, 0d), maxbound);
            var innerCurveElement = GraphicCurveTool.Instance.PureCreateXElement(bound, new PathFigureCollection() { pathFigure }, 0d, true);
            curve.DataContext = innerCurveElement;
            curve.exp = BindingOperations.GetMultiBindingExpression(curve.geometry, PathGeometry.FiguresProperty);
            curve.targetPath.Data = new PathGeometry() { Figures = new PathFigureCollection() { pathFigure} };
            return curve;
        }

        /// <summary>
        /// double.Parse reads x and y using the current thread's culture, so the decimal separator
        /// must match that culture.
        /// </summary>
        private static Point ConvertPoint(string x, string y)
        {
            return new Point(double.Parse(x), double.Parse(y));
        }

        private static Point OffsetPoint(Point source, string x, string y)
        {
            return new Point(source.X + double.Parse(x), source.Y + double.Parse(y));
        }

        /// <summary>
        /// Builds the same single-figure geometry as CreatePathFiguresRawXElement without wrapping
        /// it in a graphic. After the start point, PolyBezierSegment reads its points three at a
        /// time: two control points, then an end point.
        /// </summary>
        private static PathGeometry CreatePathGeometry(XElement collection, Size scale)
        {
            if (null == collection)
                return null;
            var pathFigure = new PathFigure();
            var pathBeziersegment = new PolyBezierSegment();
            IEnumerable<XElement> CurveAnchpors = collection.Elements();
            Point maxbound = new Point();
            var anchorPointCollection = PointUtility.CreatePathPoint(collection, 1d, 1d, ref maxbound);
            pathFigure.StartPoint = anchorPointCollection.First();
            anchorPointCollection.RemoveAt(0);
            pathBeziersegment.Points = anchorPointCollection;
            pathFigure.Segments.Add(pathBeziersegment);
            return new PathGeometry() { Figures = new PathFigureCollection() { pathFigure } };
        }

        /// <summary>
        /// Places each glyph along pathGeometry and returns their combined outline. totalWidth is
        /// the running position along the path, advanced around each glyph by the early and late
        /// delegates that LineAliment selects. Rows split at "\n", which advances rowcount and the
        /// row baseline. scalewidth ends as the widest row's summed glyph widths and scaleHeight as
        /// a row-based height, and both are replaced by the path bounds when fitCurveState is not
        /// 0. A given transformCollection receives each glyph's transform plus one for the slot
        /// after the last glyph.
        /// </summary>
        public static PathGeometry CreateRenderGeometry(
            PathGeometry pathGeometry,
            List<TextOnPathFormattedText> formattedChars,
            Typeface typeface,
            Size charSize,
            ref TransformCollection transformCollection, double Linespace, double FontPoint, double pathLength, double TextWeight, System.Windows.Point scale, Size widthHeight,
            int LineAliment, List<TextOnPathCommon.Row_Info> row_length, bool isOverlap, int fitCurveState, int verticalAlignment, ref double scalewidth, ref double scaleHeight)
        {
            // Returns null for a missing path or a zero path length; later positions are fractions
            // passed to GetPointAtFractionLength.
            if (null == pathGeometry || null == pathGeometry.Figures.First() || 0 == pathLength)
                return null;

            scalewidth = 0; scaleHeight = 0;
            var geometryGroup = new GeometryGroup();
            double totalWidth = 0;
            double width = 0;
            // This sample text fixes the baseline metrics for every row and for AdjustBaseLine,
            // whatever the actual characters are.
            var defaultText = new TextOnPathFormattedText("ABCabcgH", new System.Globalization.CultureInfo(DataPool.DataPool.Instance.Preference.Language),
                                                          FlowDirection.LeftToRight, typeface, FontPoint, System.Windows.Media.Brushes.Transparent, 1d);
            // maxbaseline stays at row 0's baseline and becomes the rotation centre in fit mode,
            // while otherBaseline follows the current row.
            double otherBaseline, maxbaseline = otherBaseline = defaultText.CalcBaseLine(Linespace, FontPoint, 0);
            double maxheigth = 0;
            double totalheigth = 0;
            int rowcount = 0;
            int aboveCount = 0;
            foreach (var formattedChar in formattedChars)
            {
                // A newline first closes the row: its width sum is folded into scalewidth and the
                // running sums reset, so the newline glyph itself starts the next row.
                if ("\n" == formattedChar.Text)
                {
                    rowcount++;
                    scalewidth = Math.Max(totalheigth, scalewidth);
                    totalheigth = width = 0;
                    totalWidth = 0;
                    otherBaseline = defaultText.CalcBaseLine(Linespace, FontPoint, rowcount);
                }
                width = formattedChar.WidthWhitespaceScaling;
                // Despite the name, totalheigth sums glyph widths along the current row. maxheigth
                // ends as the last glyph's Height, not the tallest one.
                totalheigth += width;
                maxheigth = formattedChar.Height;
                // CharCount tells the delegate how many glyphs precede this one in the row; "\r"
                // and "\n" add no progress.
                LineAlimentEarlyProgressHolder.CharCount = aboveCount;
                totalWidth += ("\r" == formattedChar.Text || "\n" == formattedChar.Text) ? 0 : LineAlimentEarlyProgressHolder.Instance[LineAliment](row_length, rowcount, width, pathLength);
                // progress is the row's alignment offset and goes to CreateTrasformGroup's aliment
                // parameter, while totalWidth goes to its progress parameter. The offset of width
                // / 2 centres the glyph on its path point.
                var progress = GalvaVan.Graphic.TextCore.LineAlimentHolder.Instance.Aliment(LineAliment, row_length, rowcount);
                var geometryTransform = CreateTrasformGroup(fitCurveState, progress, width / 2, FontPoint, charSize, width, totalheigth, otherBaseline, maxbaseline,
                                                            verticalAlignment, defaultText, totalWidth, ref pathGeometry);
                var renderedGeometry = formattedChar.BuildGeometryIncludingWeight(TextWeight);
                if (null != renderedGeometry)
                {
                    renderedGeometry.Transform = geometryTransform;
                    geometryGroup.Children.Add(renderedGeometry);
                }
                if (null != transformCollection)
                {
                    transformCollection.Add(geometryTransform);
                }
                GalvaVan.Graphic.TextCore.LineAlimentLateProgressHolder.CharCount = aboveCount;
                totalWidth += ("\r" == formattedChar.Text || "\n" == formattedChar.Text) ? 0 : LineAlimentLateProgressHolder.Instance[LineAliment](row_length, rowcount, width, pathLength);
                // aboveCount restarts after a newline, so counting in the next row begins at zero.
                if ("\n" == formattedChar.Text)
                    aboveCount = 0;
                else
                    aboveCount++;
            }
            // A single row is one glyph high. Otherwise each row adds one glyph height plus
            // CalcLinespace, e.g. height 30 with two newlines gives 90 plus
            // CalcLinespace(Linespace, 2). An empty list keeps rowcount at 0, so First is not
            // reached.
            scaleHeight = 0 == rowcount ? maxheigth : maxheigth * (rowcount+1) +
                            formattedChars.First().CalcLinespace(Linespace, rowcount);
            scalewidth = Math.Max(totalheigth, scalewidth);
            {
                // This transform is for the slot after the last glyph and has no centring offset.
                // It is built even when it is not stored, so in fit mode it still moves
                // lastCharRightEdge.
                var tempGeometryTransform = CreateTrasformGroup(fitCurveState,
                                            GalvaVan.Graphic.TextCore.LineAlimentHolder.Instance.Aliment(LineAliment, row_length, rowcount),
                                            0, FontPoint, charSize, width, totalheigth, otherBaseline, maxbaseline,
                                            verticalAlignment, defaultText, totalWidth, ref pathGeometry);
                if (null != transformCollection)
                    transformCollection.Add(tempGeometryTransform);
            }
            // A negative ScaleX or ScaleY mirrors about the origin, and the translate moves the
            // result back into the box: with ScaleX -1 and Width 200, x 50 maps to -50 and then to
            // 150.
            var scaleMatrixTransform = new TransformGroup();
            scaleMatrixTransform.Children.Add(new ScaleTransform(scale.X, scale.Y, 0, 0));
            scaleMatrixTransform.Children.Add(new TranslateTransform(scale.X < 0 ? widthHeight.Width : 0, scale.Y < 0 ? widthHeight.Height : 0));
            geometryGroup.Transform = scaleMatrixTransform;
            // Nonzero merges overlapping glyph outlines, while EvenOdd leaves holes where they
            // overlap.
            geometryGroup.FillRule = isOverlap ? FillRule.Nonzero : FillRule.EvenOdd;
            if(0 != fitCurveState)
            {
                scalewidth = pathGeometry.Bounds.Width;
                scaleHeight = pathGeometry.Bounds.Height;
            }
            // Outlining flattens the group, its transforms and its fill rule into one geometry.
            return geometryGroup.GetOutlinedPathGeometry() as PathGeometry;
        }

        /// <summary>
        /// Moves the baseline by the sample text's metrics: 1 (middle) and 2 (under) shift it, and
        /// any other value keeps it. With Extent 20, Height 24, Baseline 18 and baseline 30, middle
        /// gives 30 - (20 - 24 + 18) / 2 = 23 and under gives 30 - 18 + 24 - 20 = 16.
        /// </summary>
        private static double AdjustBaseLine(GalvaVan.Graphic.TextCore.TextOnPathFormattedText defaultText, int verticalAlignment, double baseline)
        {
            var result = baseline;
            if (1 == verticalAlignment)
            {//middle
                result -= (defaultText.Extent - defaultText.Height + defaultText.Baseline) / 2;
            }
            else if (2 == verticalAlignment)
            { //under
                result = baseline - defaultText.Baseline + defaultText.Height - defaultText.Extent;
            }
            return result;
        }

        /// <summary>
        /// Builds one glyph's transform; progress is its fraction of the path and aliment its row's
        /// alignment offset, as CreateRenderGeometry passes them. WPF applies a TransformGroup's
        /// children first to last, so in the fitCurveState 0 branch the scale also scales the
        /// already translated position. The other branch scales the glyph before rotating and
        /// moving it.
        /// </summary>
        private static TransformGroup CreateTrasformGroup(int fitCurveState, double aliment, double offset, double FontPoint, Size scalefactor, double width, double totalwidth, double baseline, double centerY,
                                                          int verticalAlignment, GalvaVan.Graphic.TextCore.TextOnPathFormattedText defaultText, double progress, ref PathGeometry pathGeometry)
        {
            if (0 == fitCurveState)
            {
                var angle = new Point(1d, 0d);
                Point point;
                pathGeometry.GetPointAtFractionLength(progress, out point, out angle);
                // Beyond the path's end, the glyph's x comes from the row's summed widths in
                // totalwidth minus half its own width, while y and the angle still come from the
                // path lookup.
                if (progress > 1d)
                {
                    point.X = totalwidth - width / 2;
                }
                // The rotation follows the path tangent around the glyph's centre on the baseline,
                // and y is scaled by FontPoint / 24, which is 1 at the default 24 points and 2 at
                // 48.
                return new TransformGroup()
                {
                    Children =
                    {
                        new RotateTransform(Math.Atan2(angle.Y, angle.X) * 180 / Math.PI, width / 2, baseline),
                        new TranslateTransform(point.X - offset, point.Y * (FontPoint / 24) - baseline),
                        new ScaleTransform(scalefactor.Width, scalefactor.Height),
                        new TranslateTransform(aliment * scalefactor.Width, 0)
                    }
                };
            }
            try
            {
                var angle = new Point(1d, 0d);
                Point point;
                // In fit mode the fraction is stretched by CharWidth before the lookup, e.g.
                // progress 0.4 with CharWidth 1.5 reads the point at 0.6.
                pathGeometry.GetPointAtFractionLength(progress * scalefactor.Width, out point, out angle);
                // Past the end of the curve, each character continues to the right of the previous
                // one, found from lastCharRightEdge, and the rotation is flattened to horizontal.
                if (progress > 1d)
                {
                    point.X = lastCharRightEdge + width / 2;
                    angle = new Point(1d, 0d);
                }
                // lastCharRightEdge is static and holds the right edge of the character just placed. It
                // carries state between calls and between texts, so the transforms must be built
                // one character at a time, in order, on a single thread.
                lastCharRightEdge = point.X + width / 2;

                var result = new TransformGroup();
                // The vertical offset uses the current row's baseline, shifted for vertical
                // alignment and scaled by CharHeight.
                var adjustedBaseline = AdjustBaseLine(defaultText, verticalAlignment, baseline);
                result.Children.Add(new ScaleTransform(scalefactor.Width, scalefactor.Height, 0, 0));
                // The rotation centres on centerY, which CreateRenderGeometry passes as row 0's
                // baseline, so every row turns about the same height.
                result.Children.Add(new RotateTransform(Math.Atan2(angle.Y, angle.X) * 180 / Math.PI, width / 2, centerY));
                result.Children.Add(new TranslateTransform(point.X - offset, point.Y - adjustedBaseline * scalefactor.Height));
                result.Children.Add(new TranslateTransform(aliment * scalefactor.Width, 0));
                return result;
            }
            catch
            {
                // Any exception yields an identity transform, leaving the glyph unplaced; if it
                // happens before lastCharRightEdge is set, that value keeps the previous glyph's
                // edge.
                return new TransformGroup();
            }
        }

        /// <summary>
        /// Returns the typeface for the character at index from its TextCharacters record. With no
        /// records, or with a FontName that matches no installed family's Source exactly, it uses
        /// the first system font family. ItalicType and BoldType of 0 mean normal, and any other
        /// value means italic or bold.
        /// </summary>
        public static Typeface CreateTypeface(System.Xml.Linq.XElement elem, char ch, int index)
        {
            var charactors = elem.Elements("TextCharacters");
            if (null == charactors || 0 == charactors.Count())
                return new Typeface(Fonts.SystemFontFamilies.First().Source);
            // The record at the character's index gives its font; an index past the records
            // falls back to the first one.
            var charactor = index < charactors.Count() ? charactors.ElementAt(index) : charactors.First();
            var computerFontnames = from font in Fonts.SystemFontFamilies
                                    where font.Source == charactor.GetAttribute("FontName")
                                    select font;
            return new Typeface(new FontFamily(null == computerFontnames || 0 == computerFontnames.Count() ?
                                               Fonts.SystemFontFamilies.First().Source :
                                               charactor.GetAttribute("FontName")),
                                charactor.XParserInt("ItalicType") == 0 ? FontStyles.Normal : FontStyles.Italic,
                                charactor.XParserInt("BoldType") == 0 ? FontWeights.Normal : FontWeights.Bold,
                                FontStretches.Normal);
        }

        /// <summary>
        /// Appends one formatted glyph per character of Text to formattedChars and row lengths to
        /// row_length; neither list is cleared first. The first pass gives each glyph the typeface
        /// of the record at its index, which matches only when the records were written one per
        /// character, newlines included, as CreateChars does. The second pass sums
        /// WidthIncludingTrailingWhitespace and passes the running width and index to
        /// StringLineLength.CreateList by reference, so CreateList may change them.
        /// </summary>
        public static void CreaateFormattedText(System.Xml.Linq.XElement elem, string Text, double FontPoint, double Whitespace, ref List<TextOnPathFormattedText> formattedChars,
                                                  ref List<TextOnPathCommon.Row_Info> row_length)
        {
            double CharWidth = 0d;
            var index = 0;
            var CultureInfo = new System.Globalization.CultureInfo(DataPool.DataPool.Instance.Preference.Language);
            foreach (var ch in Text)
            {
                var typeface = CreateTypeface(elem, ch, index);
                formattedChars.Add(new GalvaVan.Graphic.TextCore.TextOnPathFormattedText(ch.ToString(), CultureInfo,
                                                                                           FlowDirection.LeftToRight, typeface, FontPoint,
                                                                                           Brushes.Transparent, Whitespace));
                index++;
            }
            index = 0;
            foreach (var textOnPath in formattedChars)
            {
                // A "\r" adds neither width nor index, so it takes no place in any row.
                if ("\r" == textOnPath.Text)
                    continue;
                CharWidth += textOnPath.WidthIncludingTrailingWhitespace;
                GalvaVan.Graphic.TextCore.StringLineLength.CreateList(ref row_length, ref CharWidth, textOnPath.Text, ref index);
                // A newline does not advance index here.
                if ("\n" != textOnPath.Text)
                    index++;
            }
            // A final newline hands the last row to CreateList, so that row is handled the same
            // way as rows that end in a newline.
            GalvaVan.Graphic.TextCore.StringLineLength.CreateList(ref row_length, ref CharWidth, "\n", ref index);

        }
    }
}
