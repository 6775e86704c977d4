// SKELETON: declared so the build gets past declarations; its owner writes the members its callers use.
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace GalvaVan.Graphic.TextCore
{
    public class TextOnPathFormattedText : FormattedText
    {
        public TextOnPathFormattedText(string text, CultureInfo culture, FlowDirection flow, Typeface typeface, double emSize, Brush brush)
            : base(text, culture, flow, typeface, emSize, brush)
        {
        }
    }
}
