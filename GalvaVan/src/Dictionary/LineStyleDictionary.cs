using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Converter;
using GalvaVan.Utilities;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Dash arrays of the edge line types, the table of LineTypeConverter.
    /// </summary>
    public class LineStyleDictionary : LineTypeConverter
    {
        private static LineStyleDictionary singleton = new LineStyleDictionary();

        public static LineStyleDictionary Instance
        {
            get { return singleton; }
        }

        private LineStyleDictionary()
        {
        }

        /// <summary>
        /// The dash array of the element's EdgeLineType; null for a solid (or unknown) line.
        /// </summary>
        public DoubleCollection GetItem(XElement xml)
        {
            DoubleCollection dashes;
            if (_lTypeDictionary.TryGetValue(XElementUtility.GetAttribute(xml, XElementUtility.LineType), out dashes))
                return dashes;
            return null;
        }
    }
}
