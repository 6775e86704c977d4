/*
 * Reads the spot color name of a shape's line or fill from its XML. isLine picks the EdgeColors
 * child, otherwise SolidFillColors, and its SpotColorType decides the kind. Basic colors return
 * SpotColorName unchanged, silver colors return it rewritten with a SILVER_ prefix, and any other
 * type gives an empty string. GetMetallicColorName dispatches on the type. The two specific
 * methods re-check the type themselves, so either can be called directly and returns empty on a
 * mismatch.
 */
using System.Xml.Linq;

namespace GalvaVan.Utilities
{

    public class MetallicColorUtility
    {
        public static string GetMetallicColorName(XElement xml, bool isLine)
        {
            XElement colorObj = null;
            if (isLine == true)
            {
                colorObj = xml.Element("EdgeColors");
            }
            else
            {
                colorObj = xml.Element("SolidFillColors");
            }
            string colorname = "";
            int colorNumber = XElementUtility.XParserInt(colorObj, "SpotColorType");
            if (colorNumber == DataPool.Graphic.VectorGraphic.SolidColor.SpotBasic)
            {
                colorname = GetBasicColorName(xml, isLine);
            }
            else if (colorNumber == DataPool.Graphic.VectorGraphic.SolidColor.SpotSilver)
            {
                colorname = GetSilverColorName(xml, isLine);
            }

            return colorname;           
        }
        public static string GetBasicColorName(XElement xml, bool isLine)
        {
            XElement colorObj = null;
            if (isLine == true)
            {
                colorObj = xml.Element("EdgeColors");
            }
            else
            {
                colorObj = xml.Element("SolidFillColors");
            }
            if (XElementUtility.XParserInt(colorObj, "SpotColorType") != DataPool.Graphic.VectorGraphic.SolidColor.SpotBasic)
            {
                return "";
            }
            return XElementUtility.GetAttribute(colorObj, "SpotColorName");
        }

        public static string GetSilverColorName(XElement xml, bool isLine)
        {
            XElement colorObj = null;
            if (isLine == true)
            {
                colorObj = xml.Element("EdgeColors");
            }
            else
            {
                colorObj = xml.Element("SolidFillColors");
            }
            if (XElementUtility.XParserInt(colorObj, "SpotColorType") != DataPool.Graphic.VectorGraphic.SolidColor.SpotSilver)
            {
                return "";
            }
            string colorname = XElementUtility.GetAttribute(colorObj, "SpotColorName");
            // Keeps only the text before the first space, so the stored name must contain one;
            // e.g. "ABC 01" becomes "SILVER_ABC".
            return "SILVER_" + colorname.Remove(colorname.IndexOf(" "));
        }
    }
}
