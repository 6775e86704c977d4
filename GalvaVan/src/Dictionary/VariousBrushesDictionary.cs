using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.Utilities;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Brushes for a graphic's edge and fill as its XML describes them: plain colours, gradations,
    /// and the spot (metallic, silver) colours shown by their screen colour.
    /// </summary>
    public class VariousBrushesDictionary
    {
        private static VariousBrushesDictionary singleton = new VariousBrushesDictionary();

        public static VariousBrushesDictionary Instance
        {
            get { return singleton; }
        }

        private VariousBrushesDictionary()
        {
        }

        /// <summary>
        /// The edge brush: transparent without an edge, the spot colour's brush for a spot edge,
        /// otherwise the given colour.
        /// </summary>
        public Brush GetLineBrush(XElement xml, Color color)
        {
            if (!XElementUtility.GetXElementIsEdge(xml))
                return Brushes.Transparent;

            var edge = xml.Element("EdgeColors");
            if (edge != null)
            {
                int type = XElementUtility.XParserInt(edge, "SpotColorType");
                string name = XElementUtility.GetAttribute(edge, "SpotColorName");
                if (type != 0 && name != "")
                    return MakeImageBrush(type - 1, name);
            }
            return new SolidColorBrush(color);
        }

        /// <summary>
        /// Fill type 1 paints the solid colour element, 2 the gradation element; any other type
        /// has no fill.
        /// </summary>
        public Brush GetFillBrush(int fillType, XElement solid, XElement gradation)
        {
            if (fillType == 1)
            {
                int type = XElementUtility.XParserInt(solid, "SpotColorType");
                string name = XElementUtility.GetAttribute(solid, "SpotColorName");
                if (type != 0 && name != "")
                    return MakeImageBrush(type - 1, name);
                return new SolidColorBrush(XElementUtility.XParserColor(solid, "Color"));
            }
            if (fillType == 2)
            {
                if (XElementUtility.XParserBool(gradation, "IsLinear"))
                    return ColorUtility.MakeLinearGradientBrush(gradation);
                return ColorUtility.MakeRadialGradientBrush(gradation);
            }
            return null;
        }

        /// <summary>
        /// The brush of a spot colour: index 0 looks the name up among the special colours, 1
        /// among the silver depths; it paints the colour the entry shows on screen.
        /// </summary>
        public Brush MakeImageBrush(int index, string name)
        {
            int start = CustomColorInfoHolder.SpecialColorStart;
            int count = CustomColorInfoHolder.SpecialColorCount;
            if (index == 1)
            {
                start = CustomColorInfoHolder.SilverStart;
                count = CustomColorInfoHolder.SilverCount;
            }

            for (int i = start; i < start + count; i++)
            {
                CustomColorInfo info = CustomColorInfoHolder.Instance[i];
                if (info.Name == name)
                    return new SolidColorBrush(info.MixColor);
            }
            return Brushes.Transparent;
        }
    }
}
