using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// GraphicTypeName → the graphic as a curve element (with "Curves" children) in the same box
    /// and with the same transform, edge and fill; isPrint is passed on to the text conversion.
    /// Nothing is registered.
    /// </summary>
    public class ConvertToCurveDictionary : Dictionary<string, Func<XElement, bool, XElement>>
    {
        private static readonly string[] _copiedAttributes =
        {
            "RotateAngle", "ScaleX", "ScaleY", "SkewAngle", "IsHorizontalMirror", "IsVerticalMirror",
            "IsEdge", "EdgeLineType", "EdgeWidth", "FillType"
        };

        private static readonly string[] _copiedElements = { "EdgeColors", "SolidFillColors", "Gradations" };

        private static ConvertToCurveDictionary singleton = new ConvertToCurveDictionary();

        public static ConvertToCurveDictionary Instance
        {
            get { return singleton; }
        }

        /// <summary>
        /// The outline of a shape, in its box, becomes the anchors of a curve placed on that box.
        /// </summary>
        private Func<XElement, bool, XElement> convert_shape = (x, isPrint) =>
        {
            Size size = XElementUtility.GetXElementWidthHeight(x);
            XElement curve = GraphicCurveTool.Instance.PureCreateXElement(
                new Rect(size), GraphicEditor.CreateLocalFigures(x), 0d, XElementUtility.XParserBool(x, "IsKeepAspect"));
            XElementUtility.SetXElementTopLeft(curve, XElementUtility.GetXElementTopLeft(x));
            foreach (var name in _copiedAttributes)
            {
                if (x.Attribute(name) != null)
                    curve.SetAttributeValue(name, x.Attribute(name).Value);
            }
            foreach (var name in _copiedElements)
            {
                var source = x.Element(name);
                var target = curve.Element(name);
                if (source != null && target != null)
                    target.ReplaceWith(new XElement(source));
            }
            return curve;
        };

        /// <summary>
        /// Curves (and images, which have no outline) are copied under a new id.
        /// </summary>
        private Func<XElement, bool, XElement> convert_copy = (x, isPrint) =>
        {
            var copy = new XElement(x);
            copy.SetAttributeValue("PropertyId", GraphicToolInnerUtility.MakeId());
            return copy;
        };

        private ConvertToCurveDictionary()
        {
            this.Add("RectangleGraphic", convert_shape);
            this.Add("EllipseGraphic", convert_shape);
            this.Add("StarGraphic", convert_shape);
            this.Add("PolygonGraphic", convert_shape);
            this.Add("TextGraphic", GraphicTextTool.ExtractCurveXElement);
            this.Add("CurveGraphic", convert_copy);
            this.Add("ImageGraphic", convert_copy);
        }
    }
}
