/*
 * Maps a vector-graphic shape, stored as an XElement with one attribute per property, to typed
 * values and back. Most shape properties are read through XParserBool, XParserInt, XParserDouble
 * and XParserString, and written through SetAttribute, which only updates attributes that already
 * exist and never creates new ones. Colors and gradations are kept as child elements, built by the
 * Create methods and rebuilt in place by the Modify methods. Bounds are found by reading position,
 * size, scale, skew and rotation and transforming the shape's corners around its center. The
 * business helpers query the shared MasterDesignDataModel documents, where groups list their
 * members as "int" child elements that hold member PropertyId values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.ObjectModel;
using GalvaVan.ViewModel;
using DataPool.Graphic.VectorGraphic;

namespace GalvaVan.Utilities
{
    public static class XElementUtility
    {
        #region Property
        
        /// <summary>
        /// Attribute names used on each shape element. Some names are reused across regions, so two
        /// constants can address the same attribute.
        /// </summary>
        public const string PropertyId = "PropertyId";
        public const string Name = "Name";
        public const string TypeName = "GraphicTypeName";
        public const string Left = "Left";
        public const string Top = "Top";
        public const string Center = "Center";
        public const string Width = "Width";
        public const string Height = "Height";
        public const string ScaleX = "ScaleX";
        public const string ScaleY = "ScaleY";
        public const string Rotate = "RotateAngle";
        public const string Skew = "SkewAngle";
        public const string Locked = "IsLocked";
        public const string Visible = "IsVisible";
        public const string Opacity = "Opacity";
        public const string KeepAspect = "IsKeepAspect";
        public const string HorizontalMirror = "IsHorizontalMirror";
        public const string VerticalMirror = "IsVerticalMirror";
        public const string Selected = "IsSelected";
        public const string IsEdge = "IsEdge";
        public const string IsDecorate = "IsDecorate";
        public const string IsEditDecorate = "IsEditDecorate";
        #endregion Property

        #region Edge
        /// <summary>
        /// Holds the same text as IsEdge, so reading through either constant gives the same
        /// attribute.
        /// </summary>
        public const string Edge = "IsEdge";
        public const string LineType = "EdgeLineType";
        public const string LineWidth = "EdgeWidth";
        #endregion Edge

        #region FillType
        /// <summary>
        /// Read by GetXElementFillType as an integer. The element must carry this attribute,
        /// because XParserInt does not check for a missing one.
        /// </summary>
        public const string FillType = "FillType";
        #endregion FillType

        #region Rect
        /// <summary>
        /// Rectangle corner settings. No method in this class reads or writes them.
        /// </summary>
        public const string RectCorner = "CornerShape";
        public const string RectRadiusX = "CornerRadiusX";
        public const string RectRadiusY = "CornerRadiusY";
        #endregion Rect

        #region Polygon
        public const string PolygonVertex = "VertexCount";
        public const string StarVertex = "ConvexVertexCount";
        public const string StarTwist = "TwistAngle";
        public const string StarConcave = "ConcaveDepth";
        #endregion Polygon

        #region Curve
        /// <summary>
        /// Name of a child element rather than an attribute.
        /// </summary>
        public const string Curves = "Curves";
        public const string Closed = "IsClosed";
        #endregion Curve

        #region AnchorPoint
        /// <summary>
        /// The Front and Back pairs hold the two control points of one anchor and are chosen by the
        /// isFront flag in SetXCurveControlPoint and GetXCurveControlPoint.
        /// </summary>
        public const string AnchorPoints = "AnchorPoints";
        public const string Relate = "IsRelate";
        public const string FrontX = "FrontX";
        public const string FrontY = "FrontY";
        public const string BackX = "BackX";
        public const string BackY = "BackY";
        #endregion AnchorPoint

        #region Text
        public const string TargetPoint = "TargetPoint";
        public const string Text = "Text";
        public const string FontPoint = "FontPoint";
        public const string WhiteSpace = "Whitespace";
        public const string LineSpace = "Linespace";
        public const string LineAlign = "LineAlignType";
        public const string CharWidth = "CharWidth";
        public const string CharHeight = "CharHeight";
        public const string TextWeight = "TextWeight";
        public const string TextFitCurve = "FitCurveState";
        public const string TextOverlap = "IsOverlap";
        public const string VerticalAligment = "VerticalAligment";
        #endregion Text

        #region Image
        public const string OriginalImagePath = "OriginalImagePath";
        #endregion Image

        #region VectorGraphic
        public const string EdgeColors = "EdgeColors";
        public const string SolidFillColors = "SolidFillColors";
        /// <summary>
        /// Shares the text "Color" with GradationStopColor. Color stops are read and written
        /// through this constant, so both kinds of element use the same attribute name.
        /// </summary>
        public const string SolidColor = "Color";
        public const string SpotColorType = "SpotColorType";
        public const string SpotColorName = "SpotColorName";
        #endregion VectorGraphic

        #region Grandation
        /// <summary>
        /// Child element names for a gradation. GradationColorStops names each stop element, and a
        /// gradation element can hold any number of them.
        /// </summary>
        public const string Gradations = "Gradations";
        public const string GradationIsLinear = "IsLinear";
        public const string GradationStartPoint = "StartPoint";
        public const string GradationEndPoint = "EndPoint";
        public const string GradationHighlight = "Highlight";
        public const string GradationColorStops = "ColorStops";
        public const string GradationStopColor = "Color";
        public const string GradationStopOffset = "Offset";
        #endregion Grandation

        /// <summary>
        /// Returns a new collection of copies made with the XElement copy constructor, in the same
        /// order as the originals. Edits to the copies do not reach the originals.
        /// </summary>
        public static ObservableCollection<XElement> CopyXElementCollection(ObservableCollection<XElement> originalDoc)
        {
            ObservableCollection<XElement> collection = new ObservableCollection<XElement>();
            foreach (XElement element in originalDoc)
            {
                XElement newElement = new XElement(element);

                // Attributes() returns a sequence, not null, so this test passes for every
                // element. Elements without the flags are still handled, because the setters
                // return early when the attribute is missing.
                if (newElement.Attributes(IsDecorate) != null && newElement.Attributes(IsEditDecorate) != null)
                {
                    // A copy comes out with both flags False if it had them, so it does not carry
                    // over a decorated or edit state.
                    if (XParserBool(newElement, IsDecorate))
                    {
                        SetXElementIsDecorate(newElement, false);
                    }
                    if (XParserBool(newElement, IsEditDecorate))
                    {
                        SetXElementIsEditDecorate(newElement, false);
                    }
                }

                collection.Add(newElement);
            }
            return collection;
        }

        #region Basic attribute util

        /// <summary>
        /// A null attribute is ignored, so a property the element lacks is never created. The value
        /// is stored as its ToString() text, for example true becomes "True". A null value throws.
        /// </summary>
        public static void SetAttribute(this XAttribute xAtr, object value)
        {
            if (xAtr == null)
            {
                return;
            }
            xAtr.Value = value.ToString();
        }

        /// <summary>
        /// Same rule as the overload above: it writes only when the named attribute already exists.
        /// </summary>
        public static void SetAttribute(this XElement x, string name, object value)
        {
            if (x.Attribute(name) == null)
            {
                return;
            }
            x.Attribute(name).Value = value.ToString();
        }

        /// <summary>
        /// Returns an empty string, never null, when the element or the attribute is missing.
        /// XParserPoint and XParserColor rely on this.
        /// </summary>
        public static string GetAttribute(this XElement x, string name)
        {
            if (x == null)
            {
                return "";
            }

            if (x.Attribute(name) == null)
            {
                return "";
            }

            return x.Attribute(name).Value.ToString();
        }

        public static void SetElement(this XElement xElm, object value)
        {
            if (xElm == null)
            {
                return;
            }
            xElm.Value = value.ToString();
        }

        /// <summary>
        /// Has no guard, so an element without PropertyId throws NullReferenceException. Every
        /// query in this class that compares ids on each document item depends on all of them
        /// carrying PropertyId.
        /// </summary>
        public static string GetXElemnetPropertyId(this XElement xelement)
        {
            return xelement.Attribute(XElementUtility.PropertyId).Value.ToString();
        }

        public static string GetXGraphicTypeName(this XElement xelement)
        {
            return xelement.Attribute(XElementUtility.TypeName).Value.ToString();
        }

        #endregion Basic attribute util

        #region TopLeft
        /// <summary>
        /// Missing or unparsable coordinates come back as -1, which is XParserDouble's fallback
        /// value.
        /// </summary>
        public static Point GetXElementTopLeft(this XElement xelement)
        {
            double x = XParserDouble(xelement, Left);
            double y = XParserDouble(xelement, Top);
            return new Point(x, y);
        }

        public static void SetXElementTopLeft(this XElement xelement, Point pnt)
        {
            SetAttribute(xelement.Attribute(XElementUtility.Left), pnt.X);
            SetAttribute(xelement.Attribute(XElementUtility.Top), pnt.Y);
        }

        public static void SetXElementTopLeft(this XElement xelement, double x, double y)
        {
            SetAttribute(xelement.Attribute(XElementUtility.Left), x);
            SetAttribute(xelement.Attribute(XElementUtility.Top), y);
        }

        /// <summary>
        /// Works on the shape at this index of the shared ShapesDocument rather than on a given
        /// element. An index out of range throws.
        /// </summary>
        public static void SetXElementTopLeft(double x, double y, int index)
        {
            XElement xml = MasterDesignDataModel.GetInstance().ShapesDocument[index];
            SetAttribute(xml.Attribute(XElementUtility.Left), x);
            SetAttribute(xml.Attribute(XElementUtility.Top), y);
        }

        public static void SetXElementLeft(this XElement xelement, double x)
        {
            SetAttribute(xelement.Attribute(XElementUtility.Left), x);
        }

        public static void SetXElementTop(this XElement xelement, double y)
        {
            SetAttribute(xelement.Attribute(XElementUtility.Top), y);
        }
        #endregion TopLeft

        #region WidthHeight
        /// <summary>
        /// Unlike the extension overload below, this one does not reject negative sizes.
        /// </summary>
        public static void SetXElementWidthHeight(double w, double h, int index)
        {
            XElement xml = MasterDesignDataModel.GetInstance().ShapesDocument[index];
            SetAttribute(xml.Attribute(XElementUtility.Width), w);
            SetAttribute(xml.Attribute(XElementUtility.Height), h);
        }

        /// <summary>
        /// If either size is negative, nothing is written, so width and height are never left half
        /// updated.
        /// </summary>
        public static void SetXElementWidthHeight(this XElement xelement, double w, double h)
        {
            if (w < 0 || h < 0)
            {
                return;
            }
            SetAttribute(xelement.Attribute(XElementUtility.Width), w);
            SetAttribute(xelement.Attribute(XElementUtility.Height), h);
        }

        public static void SetXElementWidth(this XElement xelement, double w)
        {
            if (w < 0)
            {
                return;
            }
            SetAttribute(xelement.Attribute(XElementUtility.Width), w);
        }

        public static void SetXElementHeight(this XElement xelement, double h)
        {
            if (h < 0)
            {
                return;
            }
            SetAttribute(xelement.Attribute(XElementUtility.Height), h);
        }

        /// <summary>
        /// A missing or unparsable size comes back from XParserDouble as -1 and is turned into 1
        /// here. A stored -30 becomes 30. Callers always get a non-negative Size.
        /// </summary>
        public static Size GetXElementWidthHeight(this XElement xelement)
        {
            double w = XParserDouble(xelement, Width);
            double h = XParserDouble(xelement, Height);
            if (w < 0)
            {
                w = Math.Abs(w);
            }
            if (h < 0)
            {
                h = Math.Abs(h);
            }
            return new Size(w, h);
        }
        #endregion WidthHeight

        #region ScaleXY
        /// <summary>
        /// The scale factors are whole numbers here, while the single-axis setters accept doubles.
        /// </summary>
        public static void SetXElementScaleXY(int x, int y, int index)
        {
            XElement xml = MasterDesignDataModel.GetInstance().ShapesDocument[index];
            SetAttribute(xml.Attribute(XElementUtility.ScaleX), x);
            SetAttribute(xml.Attribute(XElementUtility.ScaleY), y);
        }

        public static void SetXElementScaleX(this XElement xelement, double scale)
        {
            SetAttribute(xelement.Attribute(XElementUtility.ScaleX), scale);
        }

        public static void SetXElementScaleY(this XElement xelement, double scale)
        {
            SetAttribute(xelement.Attribute(XElementUtility.ScaleY), scale);
        }

        /// <summary>
        /// Carries the two scale factors in a Point, X for ScaleX and Y for ScaleY. A missing
        /// factor reads as -1.
        /// </summary>
        public static Point GetXElementScaleXY(this XElement xelement)
        {
            double x = XParserDouble(xelement, ScaleX);
            double y = XParserDouble(xelement, ScaleY);
            return new Point(x, y);
        }

        #endregion ScaleXY

        #region Rotate
        /// <summary>
        /// Only exactly 360 is folded to 0. Values such as 370 or -90 pass through unchanged, and a
        /// missing angle reads as -1.
        /// </summary>
        public static double GetXElementRotateAngle(this XElement xelement)
        {
            double angle = XParserDouble(xelement, Rotate);
            if (angle == 360)
            {
                angle = 0;
            }
            return angle;
        }

        public static void SetXElementRotateAngle(this XElement xelement, double angle)
        {
            SetAttribute(xelement.Attribute(XElementUtility.Rotate), angle);
        }


        #endregion Rotate

        #region Skew
        public static double GetXElementSkewAngle(this XElement xelement)
        {
            return XParserDouble(xelement, Skew);
        }

        public static void SetXElementSkewAngle(this XElement xelement, double angle)
        {
            SetAttribute(xelement.Attribute(XElementUtility.Skew), angle);
        }
        #endregion Skew

        #region IsDecorate
        public static bool GetXElementIsDecorate(this XElement xelement)
        {
            return XParserBool(xelement, IsDecorate);
        }

        /// <summary>
        /// The attribute is written only when it already exists. The value is stored as "True" or
        /// "False", which XParserBool reads back.
        /// </summary>
        public static void SetXElementIsDecorate(this XElement xelement, bool decorate)
        {
            if (xelement.Attribute(XElementUtility.IsDecorate) == null)
            {
                return;
            }
            SetAttribute(xelement.Attribute(XElementUtility.IsDecorate), decorate);
        }
        #endregion IsDecorate

        #region IsEditDecorate

        public static bool GetXElementIsEditDecorate(this XElement xelement)
        {
            return XParserBool(xelement, IsEditDecorate);
        }

        public static void SetXElementIsEditDecorate(this XElement xelement, bool edit)
        {
            if (xelement.Attribute(XElementUtility.IsEditDecorate) == null)
            {
                return;
            }
            SetAttribute(xelement.Attribute(XElementUtility.IsEditDecorate), edit);
        }

        #endregion IsEditDecorate

        #region Edge
        /// <summary>
        /// Returns false when the attribute is missing or not a valid bool.
        /// </summary>
        public static bool GetXElementIsEdge(this XElement x)
        {
            return XParserBool(x, XElementUtility.IsEdge);
        }

        /// <summary>
        /// Throws when the element has no EdgeLineType attribute.
        /// </summary>
        public static string GetXElementEdgeLineType(this XElement x)
        {
            return XParserString(x, LineType);
        }

        public static double GetXElementEdgeWidth(this XElement x)
        {
            return XParserDouble(x, LineWidth);
        }
        #endregion Edge

        #region FillType
        public static int GetXElementFillType(this XElement x)
        {
            return XParserInt(x, FillType);
        }
        #endregion FillType

        #region VectorGraphic
        /// <summary>
        /// Returns null when the EdgeColors child element is missing. The child element must then
        /// carry Color, SpotColorType and SpotColorName, because the last two are read without a
        /// guard.
        /// </summary>
        public static SolidColor GetXElementEdgeColor(this XElement x)
        {
            XElement xElement = x.Element(EdgeColors);
            if (xElement == null)
            {
                return null;
            }
            return XParserSolidColor(xElement);
        }

        public static SolidColor GetXElementSolidFillColor(this XElement x)
        {
            XElement xElement = x.Element(SolidFillColors);
            if (xElement == null)
            {
                return null;
            }
            return XParserSolidColor(xElement);
        }

        /// <summary>
        /// Returns null when there is no Gradations child element. Otherwise the whole gradation,
        /// with its stops, is rebuilt from that child element.
        /// </summary>
        public static Gradation GetXElementGradation(this XElement x)
        {
            XElement xElement = x.Element(Gradations);
            if (xElement == null)
            {
                return null;
            }
            return XParserGradation(xElement);
        }
        #endregion VectorGraphic

        #region AnchorPoint
        /// <summary>
        /// isFront selects the FrontX/FrontY pair, otherwise the BackX/BackY pair. Each coordinate
        /// is written only if its attribute exists.
        /// </summary>
        public static void SetXCurveControlPoint(this XElement xelement, bool isFront, Point pnt)
        {
            string strX, strY;
            if (isFront)
            {
                strX = FrontX;
                strY = FrontY;
            }
            else
            {
                strX = BackX;
                strY = BackY;
            }
            SetAttribute(xelement.Attribute(strX), pnt.X);
            SetAttribute(xelement.Attribute(strY), pnt.Y);
        }

        public static Point GetXCurveControlPoint(this XElement xelement, bool isFront)
        {
            string strX, strY;
            if (isFront)
            {
                strX = FrontX;
                strY = FrontY;
            }
            else
            {
                strX = BackX;
                strY = BackY;
            }
            // These defaults are always overwritten. A missing coordinate reads as -1, not 0.
            double x = 0;
            double y = 0;
            x = XParserDouble(xelement, strX);
            y = XParserDouble(xelement, strY);
            return new Point(x, y);
        }
        #endregion AnchorPoint

        #region XElement Parser
        /// <summary>
        /// bool分析标准属性
        /// </summary>
        /// <param name="xelement"></param>
        /// <returns></returns>
        public static bool XParserBool(this XElement xelement, string name)
        {
            // A missing attribute and a value that bool.TryParse rejects both give false.
            // bool.TryParse ignores case, so "True" and "true" both read as true.
            if (xelement.Attribute(name) == null)
            {
                return false;
            }
            bool value;
            bool flag = bool.TryParse(xelement.Attribute(name).Value, out value);
            if (!flag)
            {
                value = false;
            }
            return value;
        }

        /// <summary>
        /// int分析标准属性
        /// </summary>
        /// <param name="xelement"></param>
        /// <returns></returns>
        public static int XParserInt(this XElement xelement, string name)
        {
            int value;
            // There is no null check, so a missing attribute throws NullReferenceException. A
            // value that is present but not an integer, such as "2.5", gives 0.
            bool flag = int.TryParse(xelement.Attribute(name).Value, out value);
            if (!flag)
            {
                value = 0;
            }
            return value;
        }
        
        /// <summary>
        /// double分析标准属性
        /// </summary>
        /// <param name="xelement"></param>
        /// <returns></returns>
        public static double XParserDouble(this XElement xelement, string name)
        {
            // -1 marks a missing or unparsable value, so callers cannot tell it apart from a
            // stored -1. double.TryParse uses the current culture, so the decimal separator must
            // match the one used when the value was written with ToString.
            if (xelement.Attribute(name) == null)
            {
                return -1;
            }
            double value;
            bool flag = double.TryParse(xelement.Attribute(name).Value, out value);
            if (!flag)
            {
                value = -1;
            }
            return value;
        }
        
        /// <summary>
        /// 字符串分析标准属性
        /// </summary>
        /// <param name="xelement"></param>
        /// <returns></returns>
        public static string XParserString(this XElement xelement, string name)
        {
            // Throws NullReferenceException when the attribute is missing. The value is returned
            // exactly as stored.
            return xelement.Attribute(name).Value;
        }
        
        /// <summary>
        /// Point分析标准属性
        /// </summary>
        /// <param name="xelement"></param>
        /// <returns></returns>
        public static Point XParserPoint(this XElement xelement, string name)
        {
            double x = 0;
            double y = 0;
            // A missing attribute yields an empty string here, which splits into one part, so the
            // result is (0,0).
            string strPnt = XElementUtility.GetAttribute(xelement, name);// "x,y"
            string[] array = strPnt.Split(',');
            // Only the first two parts are used: "1,2,3" gives (1,2). A part that fails to parse
            // leaves that coordinate at 0, because TryParse sets its out value to 0 on failure.
            if (array.Length > 1)
            {
                double.TryParse(array[0], out x);
                double.TryParse(array[1], out y);
            }
            return new Point(x, y);
        }
        
        /// <summary>
        /// color
        /// </summary>
        /// <param name="xelement"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Color XParserColor(this XElement xelement, string name)
        {
            string colorString = XElementUtility.GetAttribute(xelement, name); //"#AARRGGBB"
            // The leading '#' is replaced by "0x" before the text is passed to
            // ColorTranslator.FromHtml.
            colorString = colorString.Replace("#", "0x");
            System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(colorString);
            // Converts the System.Drawing color into a WPF color, channel by channel, keeping
            // alpha.
            return Color.FromArgb(c.A, c.R, c.G, c.B);
        }
        
        /// <summary>
        /// SolidColor
        /// </summary>
        /// <param name="xelement"></param>
        /// <returns></returns>
        public static SolidColor XParserSolidColor(this XElement x)
        {
            // SpotColorType and SpotColorName are read without guards, so both attributes must be
            // present on the element.
            return new SolidColor
            {
                Color = XParserColor(x, SolidColor),
                SpotColorType = XParserInt(x, SpotColorType),
                SpotColorName = XParserString(x, SpotColorName)
            };
        }

        public static ColorStop XParserColorStop(this XElement x)
        {
            // A missing Offset becomes -1 through XParserDouble rather than 0.
            return new ColorStop
            {
                Color = XParserColor(x, SolidColor),
                Offset = XParserDouble(x, GradationStopOffset)
            };
        }

        public static Gradation XParserGradation(this XElement x)
        {
            Gradation result = new Gradation();
            result.IsLinear = XParserBool(x, GradationIsLinear);
            result.StartPoint = XParserPoint(x, GradationStartPoint);
            result.EndPoint = XParserPoint(x, GradationEndPoint);
            result.Highlight = XParserPoint(x, GradationHighlight);
            // Each direct child named ColorStops becomes one stop, added in document order. An
            // element with no stops gives a gradation with no stops added.
            IEnumerable<XElement> stops = x.Elements(GradationColorStops);
            foreach (XElement xElement in stops)
            {
                result.ColorStops.Add(XParserColorStop(xElement));
            }
            return result;
        }
        #endregion XElement Parser

        #region Transformation

        /// <summary>
        /// A single geometry shared by every CalcuateXBoundary call. Its Rect and Transform are
        /// overwritten on each call and read back at once, so calls must not overlap.
        /// </summary>
        private static RectangleGeometry _bound = new RectangleGeometry { RadiusX = 0, RadiusY = 0 };
        /// <summary>
        /// Puts the four corners of the unrotated box through TransformUtility.AffinTransform,
        /// using the element's scale, rotation and skew around its center. It then returns the
        /// smallest axis-aligned Rect that holds all four results. A null element gives a
        /// zero-sized Rect at the origin.
        /// </summary>
        public static Rect GetXElementBoundRect(this XElement xelement)
        {
            if (xelement == null)
            {
                return new Rect();
            }
            List<double> xcordinate = new List<double>();
            List<double> yordinate = new List<double>();
            Point tl = GetXElementTopLeft(xelement);
            Size wh = GetXElementWidthHeight(xelement);
            Point tr = new Point(tl.X + wh.Width, tl.Y);
            Point br = new Point(tl.X + wh.Width, tl.Y + wh.Height);
            Point bl = new Point(tl.X, tl.Y + wh.Height);
            double rotate = GetXElementRotateAngle(xelement); ;
            double skew = GetXElementSkewAngle(xelement);
            Point scale = GetXElementScaleXY(xelement);
            Point center = new Point(tl.X + wh.Width / 2, tl.Y + wh.Height / 2);
            Point retPnt = TransformUtility.AffinTransform(scale.X, scale.Y, rotate, skew, 0, center, tl);
            xcordinate.Add(retPnt.X);
            yordinate.Add(retPnt.Y);
            retPnt = TransformUtility.AffinTransform(scale.X, scale.Y, rotate, skew, 0, center, tr);
            xcordinate.Add(retPnt.X);
            yordinate.Add(retPnt.Y);
            retPnt = TransformUtility.AffinTransform(scale.X, scale.Y, rotate, skew, 0, center, br);
            xcordinate.Add(retPnt.X);
            yordinate.Add(retPnt.Y);
            retPnt = TransformUtility.AffinTransform(scale.X, scale.Y, rotate, skew, 0, center, bl);
            xcordinate.Add(retPnt.X);
            yordinate.Add(retPnt.Y);
            // Building the Rect from the min and max corners keeps the width and height
            // non-negative, whatever order the transformed corners end up in.
            return new Rect(new Point(xcordinate.Min(), yordinate.Min()), new Point(xcordinate.Max(), yordinate.Max()));
        }

        /// <summary>
        /// Reads, shifts and writes back. A missing Left or Top would be read as -1 and then
        /// shifted from there.
        /// </summary>
        public static void OffsetXElementTopLeft(this XElement xelement, Point offset)
        {
            Point pnt = GetXElementTopLeft(xelement);
            pnt.X += offset.X;
            pnt.Y += offset.Y;
            SetXElementTopLeft(xelement, pnt);
        }

        public static Rect CalcuateXBoundary(this XElement xelement)
        {
            Point pnt = GetXElementTopLeft(xelement);
            Size size = GetXElementWidthHeight(xelement);
            Point scale = GetXElementScaleXY(xelement);
            double angle = GetXElementRotateAngle(xelement);
            double skew = GetXElementSkewAngle(xelement);
            // Describes the untransformed box. For example, Left 0, Top 0, Width 100 and Height 50
            // give a center of (50,25).
            Rect rect = new Rect(pnt.X, pnt.Y, size.Width, size.Height);
            Point center = new Point(pnt.X + size.Width / 2, pnt.Y + size.Height / 2);
            ScaleTransform transScale = new ScaleTransform(scale.X, scale.Y, center.X, center.Y);
            SkewTransform transSkew = new SkewTransform(skew, 0, center.X, center.Y);
            RotateTransform transRotate = new RotateTransform(angle, center.X, center.Y);
            // A WPF TransformGroup applies its children in order: scale, then skew, then rotation,
            // all about the shape's center. Rotating the example above by 90 degrees gives bounds
            // of (25,-25) with width 50 and height 100.
            TransformGroup transGroup = new TransformGroup();
            transGroup.Children.Add(transScale);
            transGroup.Children.Add(transSkew);
            transGroup.Children.Add(transRotate);
            _bound.Rect = rect;
            _bound.Transform = transGroup;
            // Bounds already includes the transform, so this is the axis-aligned box of the
            // transformed rectangle.
            return _bound.Bounds;
        }

        /// <summary>
        /// Returns the union of each element's CalcuateXBoundary box. An empty collection makes Min
        /// throw InvalidOperationException, so callers must pass at least one element.
        /// </summary>
        public static Rect CalcuateMultiXBoundary(ObservableCollection<XElement> xcollection)
        {
            List<double> lefts = new List<double>();
            List<double> tops = new List<double>();
            List<double> rights = new List<double>();
            List<double> bottoms = new List<double>();
            foreach (XElement x in xcollection)
            {
                Rect rect = CalcuateXBoundary(x);
                lefts.Add(rect.Left);
                tops.Add(rect.Top);
                rights.Add(rect.Right);
                bottoms.Add(rect.Bottom);
            }
            return new Rect(new Point(lefts.Min(), tops.Min()), new Point(rights.Max(), bottoms.Max()));
        }
        #endregion Transformation

        #region SolidColor
        /// <summary>
        /// Produces the child-element form that XParserSolidColor reads back, with Color,
        /// SpotColorType and SpotColorName attributes under the given element name.
        /// </summary>
        public static XElement CreateSolidColorXElement(string name, SolidColor color)
        {
            return new XElement(name,
            new XAttribute(SolidColor, color.Color),
            new XAttribute(SpotColorType, color.SpotColorType),
            new XAttribute(SpotColorName, color.SpotColorName)
            );
        }

        /// <summary>
        /// Only attributes that already exist are updated. A null element is ignored.
        /// </summary>
        public static void ModifySolidColorXElement(this XElement x, SolidColor color)
        {
            if (x == null)
            {
                return;
            }
            SetAttribute(x.Attribute(SolidColor), color.Color);
            SetAttribute(x.Attribute(SpotColorType), color.SpotColorType);
            SetAttribute(x.Attribute(SpotColorName), color.SpotColorName);
            // Removes the element and inserts it again at the same place under its parent, so the
            // tree sees a change to that element. The element must have a parent.
            x.ReplaceWith(x);
        }
        #endregion SolidColor

        #region Gradation
        /// <summary>
        /// Writes the points and the linear flag as attributes, and each stop as a ColorStops child
        /// element, in list order. This is the layout XParserGradation reads.
        /// </summary>
        public static XElement CreateGradationXElement(string name, Gradation gradation)
        {
            XElement elem = new XElement(name,
            new XAttribute(GradationIsLinear, gradation.IsLinear),
            new XAttribute(GradationStartPoint, gradation.StartPoint),
            new XAttribute(GradationEndPoint, gradation.EndPoint),
            new XAttribute(GradationHighlight, gradation.Highlight));
            foreach(ColorStop stop in gradation.ColorStops)
            {
                XElement stopelm = new XElement(GradationColorStops,
                    new XAttribute(SolidColor, stop.Color),
                    new XAttribute(GradationStopOffset, stop.Offset));
                elem.Add(stopelm);
            }
            return elem;
        }

        public static void ModifyGradationXElement(this XElement x, Gradation gradation)
        {
            // RemoveAll removes every attribute and child node of the element, keeping only its
            // name. Anything not rewritten below is lost.
            x.RemoveAll();
            x.Add(new XAttribute(GradationIsLinear, gradation.IsLinear),
            new XAttribute(GradationStartPoint, gradation.StartPoint),
            new XAttribute(GradationEndPoint, gradation.EndPoint),
            new XAttribute(GradationHighlight, gradation.Highlight));
            foreach (ColorStop stop in gradation.ColorStops)
            {
                XElement stopelm = new XElement(GradationColorStops,
                    new XAttribute(SolidColor, stop.Color),
                    new XAttribute(GradationStopOffset, stop.Offset));
                x.Add(stopelm);
            }
            x.ReplaceWith(x);
        }

        /// <summary>
        /// Returns null, never an empty list, both for a null element and for one without stop
        /// elements. Callers need to check for null.
        /// </summary>
        public static List<XElement> GetColorStops(this XElement x)
        {
            if (x == null)
            {
                return null;
            }
            IEnumerable<XElement> stops = x.Elements(GradationColorStops);
            if (stops.Count() <= 0)
            {
                return null;
            }
            List<XElement> result = new List<XElement>();
            foreach (XElement stop in stops)
            {
                result.Add(stop);
            }
            return result;
        }
        #endregion Gradation

        #region Common method
        /// <summary>
        /// Compares the exact double values of the two top-left corners. Two elements that both
        /// lack position data compare equal at (-1,-1).
        /// </summary>
        public static bool IsSamePositon(this XElement x1, XElement x2)
        {
            Point pnt1 = GetXElementTopLeft(x1);
            Point pnt2 = GetXElementTopLeft(x2);
            return pnt1.Equals(pnt2);
        }

        /// <summary>
        /// Copies this element's top-left to a sibling at the other end of the list. The last
        /// sibling writes into the first node, and any other node writes into the last. The element
        /// must have a parent, and that end node must be an element.
        /// </summary>
        public static void SetEdgePointCordinate(this XElement x)
        {
            XElement start = null;
            if (x.NextNode == null)
            {
                start = x.Parent.FirstNode as XElement;
            }
            else
            {
                start = x.Parent.LastNode as XElement;
            }
            Point pnt = GetXElementTopLeft(x);
            SetXElementTopLeft(start, pnt);
        }
        #endregion Common method

        #region XBusiness
        /// <summary>
        /// The names form a path. For example, ("A","B") selects every B child of every A child of
        /// x, and func then maps each match. At least one name is required, or parameters[0]
        /// throws.
        /// </summary>
        public static List<T> GetElements<T>(this XElement x, Func<XElement, T> func, params string[] parameters) where T : new()
        {
            IEnumerable<XElement> elements = x.Elements(parameters[0]);
            for (int i = 1; i < parameters.Count(); i++)
            {
                elements = elements.Elements(parameters[i]);
            }
            List<T> result = new List<T>();
            foreach (XElement elm in elements)
            {
                result.Add(func(elm));
            }
            return result;
        }

        /// <summary>
        /// func selects candidates from x by id. The first candidate's first child named parent
        /// gets a new childname element whose value is childId. An empty selection makes First
        /// throw.
        /// </summary>
        public static void AddId(Func<List<XElement>, int, IEnumerable<XElement>> func, List<XElement> x, int id, int childId, string parent, string childname)
        {
            func(x, id).First().Elements(parent).First().Add(new XElement(childname, childId));
        }

        public static void DeleteId(Func<List<XElement>, int, IEnumerable<XElement>> func, List<XElement> x, int id, int childId, string parent, string childname)
        {
            // Removes the first childname element whose integer value equals childId. Values are
            // parsed one at a time up to the match, and a non-integer value before it throws
            // FormatException.
            func(x, id).First().Elements(parent).First().Elements(childname).Where(y => { return childId == int.Parse(y.Value); }).First().Remove();
        }

        /// <summary>
        /// Despite its name, addafter is the anchor value: the new childId element goes right after
        /// the first childname element holding that value. If no element holds it, First throws.
        /// </summary>
        public static void AddAfterSelf(Func<List<XElement>, int, IEnumerable<XElement>> func, List<XElement> x, int id, int addafter, int childId, string parent, string childname)
        {
            func(x, id).First().Elements(parent).First().Elements(childname).Where(z => { return int.Parse(z.Value) == addafter; }).First().AddAfterSelf(new XElement(childname, childId));
        }

        public static void AddBeforeSelf(Func<List<XElement>, int, IEnumerable<XElement>> func, List<XElement> x, int id, int addafter, int childId, string parent, string childname)
        {
            // Same search as AddAfterSelf, but the new element goes right before the anchor.
            func(x, id).First().Elements(parent).First().Elements(childname).Where(z => { return int.Parse(z.Value) == addafter; }).First().AddBeforeSelf(new XElement(childname, childId));
        }

        /// <summary>
        /// Scans the top-level DesignDocument items with this local name. It returns the first one
        /// whose listName children contain an "int" element equal to id.
        /// </summary>
        public static XElement GetOrgnaizer(string localName, string listName, string id)
        {
            var query = from x in MasterDesignDataModel.GetInstance().DesignDocument where x.Name.LocalName == localName select x;
            if (query.Count() == 0)
            {
                // No item of that name gives null, while items that exist but hold no match reach
                // the throw below. Callers must handle both outcomes.
                return null;
            }
            foreach (var x in query)
            {
                if (x.Elements(listName).Elements("int").Where(y => { return y.Value == id; }).Count() != 0)
                {
                    return x;
                }
            }
            throw new NotSupportedException("XElementUtility.GetOrgnaizer");
        }

        /// <summary>
        /// AdornerJudge is set to true for the whole update. IsDecorate is set to False before
        /// action runs and to True after it, so it always ends as True.
        /// </summary>
        public static void UpdateGraphic(this XElement xml, Action action)
        {
            SelectorUtility.Instance.AdornerJudge = true;
            SetXElementIsDecorate(xml, false);
            action();
            SetXElementIsDecorate(xml, true);
            SelectorUtility.Instance.AdornerJudge = false;
        }

        /// <summary>
        /// Writes False and then True, so the attribute passes through a change and ends as True,
        /// as long as it exists.
        /// </summary>
        public static void UpdateGraphic(this XElement xml)
        {
            SelectorUtility.Instance.AdornerJudge = true;
            SetXElementIsDecorate(xml, false);
            SetXElementIsDecorate(xml, true);
            SelectorUtility.Instance.AdornerJudge = false;
        }

        /// <summary>
        /// 判斷節點是否有parent
        /// </summary>
        public static bool IsExistParent(this XElement xml)
        {
            bool value = true;
            if (xml.Parent == null)
            {
                value = false;
            }
            return value;
        }

        /// <summary>
        /// 判斷節點是否有parent的parent
        /// </summary>
        public static bool IsExistParentParent(this XElement xml)
        {
            // A node with no parent gives false without checking further.
            bool value = true;

            value = IsExistParent(xml);

            if (value)
            {
                if (xml.Parent.Parent == null)
                {
                    value = false; 
                }
            }

            return value;
        }

        /// <summary>
        /// 判斷節點是否為向量物件
        /// </summary>
        public static bool IsVectorGraphic(this XElement xml)
        {
            bool flag = false;

            // The element must carry GraphicTypeName. The match is exact and case-sensitive, and
            // any other type name gives false.
            string typeName = XParserString(xml, TypeName);

            if (typeName == "RectangleGraphic" ||
                typeName == "EllipseGraphic" ||
                typeName == "PolygonGraphic" ||
                typeName == "StarGraphic" ||
                typeName == "CurveGraphic" ||
                typeName == "TextGraphic")
            {
                flag = true;
            }

            return flag;
        }
       
        /// <summary>
        /// 判斷節點是否為群組
        /// </summary>
        public static bool IsGrouping(this XElement xml)
        {
            bool flag = false;

            // Groups are top-level DesignDocument items named "Group". Their "int" descendants
            // hold member ids.
            var groupDoc = from x in MasterDesignDataModel.GetInstance().DesignDocument
                           where x.Name.LocalName == "Group"
                           select x;

            if (groupDoc.Count() < 1)
                return flag;

            var find_groups = groupDoc.Descendants("int");
            
            if (find_groups.Count() < 1)
                return flag;

            // Throws if this element has no PropertyId.
            string id = XElementUtility.GetXElemnetPropertyId(xml);

            var find_group = from x in find_groups
                             where x.Value.ToString() == id
                             select x;

            var find1 = find_group.FirstOrDefault();

            // Only the first "int" holding this id is checked. It counts as grouped only when its
            // parent holds more than one "int". For example, a list [5,7] makes element 5 grouped,
            // while a list holding only [5] does not.
            if (find_group.Count() > 0 && find1.Parent.Elements("int").Count() > 1)
            {
                flag = true;
            }
            
            return flag;
        }

        /// <summary>
        /// 取得節點所有包住的元件
        /// </summary>
        public static List<XElement> GetGroupWrapedElments(this XElement xml)
        {
            // Reads the element's own id with XParserInt, so a non-numeric id becomes 0 and a
            // missing one throws.
            int id = XParserInt(xml, PropertyId);
            List<XElement> value = new List<XElement>();
            // Calls GetXElemnetPropertyId on every DesignDocument item, so any item without
            // PropertyId throws here.
            var groupDoc = from x in MasterDesignDataModel.GetInstance().DesignDocument
                           where GetXElemnetPropertyId(x) == id.ToString()
                           select x;
            if (groupDoc.Count() < 1)
            {
                return value;
            }

            var groupChilds = groupDoc.Descendants("int");
            if (groupChilds.Count() < 1)
                return value;

            // Each member id is resolved to the first DesignDocument item with that id. Ids with
            // no matching item are skipped, and the result keeps the order of the "int" elements.
            foreach(XElement child in groupChilds)
            {
                string pId = child.Value;
                var pItem = from x in MasterDesignDataModel.GetInstance().DesignDocument where GetXElemnetPropertyId(x) == pId select x;
                if(pItem.Count() > 0)
                {
                    value.Add(pItem.First());
                }    
            }

            return value;
        }

        /// <summary>
        /// 取得节点包住的群组节点
        /// </summary>
        public static XElement GetGroupElement(this XElement xml)
        {
            XElement value = null;

            string id = XElementUtility.GetXElemnetPropertyId(xml);

            // Groups with fewer than two member ids are left out, the same rule IsGrouping uses.
            var groupDoc = from x in MasterDesignDataModel.GetInstance().GroupDocument
                           where x.Name.LocalName == "Group" && x.Descendants("int").Count() > 1
                           select x;

            if (groupDoc.Count() < 1)
                return value;

            foreach(XElement group in groupDoc)
            {
                var childs = group.Descendants("int");
                if (childs.Count() < 1)
                    continue;
                var find = from x in childs
                           where x.Value == id
                           select x;

                // Returns the grandparent of the first matching "int", for a group laid out as
                // group, list element, then "int". Later groups are not searched once a match is
                // found.
                if (find.Count() > 0)
                {
                    XElement find1 = find.First();
                    if(XElementUtility.IsExistParentParent(find1))
                    {
                        value = find1.Parent.Parent;
                        break;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// 取得群组节点的Boundary Rect
        /// </summary>
        public static Rect GetGroupBound(this XElement xml)
        {
            // Reads the element's text as left,top,right,bottom. For example, "10,20,110,70" gives
            // X 10, Y 20, width 100 and height 50.
            string boundString = xml.Value;
            string[] arrayValue = boundString.Split(','); //格式为："leftUp.X,leftUp.Y,rightBottom.X,rightBottom.Y"
            Rect rect = new Rect();
            // Any count other than four gives a zero-sized Rect at the origin. A part that is not
            // a number makes double.Parse throw.
            if (arrayValue.Count() != 4)
            {
                return rect;
            }
            Point leftUp = new Point(double.Parse(arrayValue[0]),double.Parse(arrayValue[1]));
            Point rightBottom = new Point(double.Parse(arrayValue[2]), double.Parse(arrayValue[3]));
            rect.X = leftUp.X;
            rect.Y = leftUp.Y;
            // If right is less than left, or bottom less than top, the negative size makes the
            // Rect setter throw ArgumentException.
            rect.Width = rightBottom.X - leftUp.X;
            rect.Height = rightBottom.Y - leftUp.Y;
            return rect;
        }

        /// <summary>
        /// 将Xml的string节点value转为Rect
        /// </summary>
        public static Rect ConvertToRect(this XElement xml)
        {
            // Same text format as GetGroupBound, but the third and fourth values are used as width
            // and height directly. For example, "10,20,100,50" gives the same Rect that
            // "10,20,110,70" gives in GetGroupBound.
            string boundString = xml.Value;
            string[] arrayValue = boundString.Split(','); //格式為："leftUp.X,leftUp.Y,rightBottom.X,rightBottom.Y"
            Rect rect = new Rect();
            if (arrayValue.Count() != 4)
            {
                return rect;
            }
            Point leftUp = new Point(double.Parse(arrayValue[0]), double.Parse(arrayValue[1]));
            Point rightBottom = new Point(double.Parse(arrayValue[2]), double.Parse(arrayValue[3]));
            rect.X = leftUp.X;
            rect.Y = leftUp.Y;
            rect.Width = rightBottom.X;//存储为Width
            rect.Height = rightBottom.Y;//存储为Height
            return rect;
        }

        #endregion XBusiness
    }
}
