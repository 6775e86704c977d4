/*
 * Pairs a main color with an extra color and a process mode chosen from Blend and Layer; the
 * default constructor sets both colors to black and the mode to Blend.
 */
using System.Windows.Media;

namespace DataPool.Common
{
    public class ColorEx
    {
        public Color Color { get; set; }

        public Color ExColor { get; set; }

        public enum ExColorProcessEnum
        {
            Blend,
            Layer,
        }

        public ExColorProcessEnum ExColorProcess { get; set; }

        public ColorEx()
        { 
            Color = Colors.Black;
            ExColor = Colors.Black;
            ExColorProcess = ExColorProcessEnum.Blend;
        }

        public ColorEx(Color color, Color exColor)
        {
            // FromRgb rebuilds each color from its red, green and blue only, so any alpha in the
            // inputs is dropped and both stored colors are fully opaque.
            Color = Color.FromRgb(color.R ,color.G, color.B);
            ExColor = Color.FromRgb(exColor.R, exColor.G, exColor.B);
            ExColorProcess = ExColorProcessEnum.Blend;
        }
    }
}
