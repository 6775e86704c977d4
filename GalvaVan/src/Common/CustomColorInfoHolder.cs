using System.Collections.Generic;
using System.Windows.Media;

namespace GalvaVan.Common
{
    /// <summary>
    /// The custom colours sent to the print-and-cut driver, one shared list.
    /// Indices 0 to 12 are the special (metallic) colours, 13 to 22 are silver at the depths 10 to
    /// 100 in steps of 10, and 23 is "CutContour", the colour of cut lines. Before each output
    /// CustomColorConverter gives every entry an OutputColor that no shape of the design uses, so
    /// the driver can tell the spot areas and the cut lines apart; MixColor is the colour shown on
    /// screen for the entry.
    /// </summary>
    public class CustomColorInfoHolder : List<CustomColorInfo>
    {
        /// <summary>
        /// Index of the first special colour and number of special colours.
        /// </summary>
        public const int SpecialColorStart = 0;
        public const int SpecialColorCount = 13;
        /// <summary>
        /// Index of silver 10 % and number of silver depths.
        /// </summary>
        public const int SilverStart = 13;
        public const int SilverCount = 10;

        private static CustomColorInfoHolder _instance;

        public static CustomColorInfoHolder Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CustomColorInfoHolder();
                }
                return _instance;
            }
        }

        private CustomColorInfoHolder()
        {
            // 0 - 12: special colours, named without spaces.
            AddSpecial("Gold", Color.FromRgb(0xD4, 0xAF, 0x37));
            AddSpecial("PaleGold", Color.FromRgb(0xE6, 0xD2, 0x8C));
            AddSpecial("Champagne", Color.FromRgb(0xF1, 0xDD, 0xB5));
            AddSpecial("Brass", Color.FromRgb(0xB5, 0xA6, 0x42));
            AddSpecial("Bronze", Color.FromRgb(0xCD, 0x7F, 0x32));
            AddSpecial("Copper", Color.FromRgb(0xB8, 0x73, 0x33));
            AddSpecial("RoseGold", Color.FromRgb(0xB7, 0x6E, 0x79));
            AddSpecial("PinkGold", Color.FromRgb(0xE8, 0xA0, 0xA8));
            AddSpecial("MetallicRed", Color.FromRgb(0xA8, 0x2B, 0x2B));
            AddSpecial("MetallicGreen", Color.FromRgb(0x3C, 0x8D, 0x5A));
            AddSpecial("MetallicBlue", Color.FromRgb(0x3B, 0x6E, 0xB4));
            AddSpecial("MetallicPurple", Color.FromRgb(0x7B, 0x4F, 0x9D));
            AddSpecial("Gunmetal", Color.FromRgb(0x53, 0x5A, 0x60));

            // 13 - 22: silver 10 % to 100 %. The name starts with the depth and a space, so
            // MetallicColorUtility.GetSilverColorName gives "SILVER_10" to "SILVER_100".
            for (int depth = 10; depth <= 100; depth += 10)
            {
                // On white paper a lighter depth shows paler: the grey runs from near white at 10 %
                // to the full silver 0xA8 at 100 %.
                byte level = (byte)(255 - (255 - 0xA8) * depth / 100);
                Add(new CustomColorInfo
                {
                    Name = depth + " %",
                    Density = depth,
                    OutputColor = Color.FromRgb(level, level, level),
                    MixColor = Color.FromRgb(level, level, level),
                });
            }

            // 23: the cut line colour.
            Add(new CustomColorInfo
            {
                Name = "CutContour",
                OutputColor = Color.FromRgb(0xFF, 0x00, 0xFF),
                MixColor = Color.FromRgb(0xFF, 0x00, 0xFF),
            });
        }

        private void AddSpecial(string name, Color color)
        {
            Add(new CustomColorInfo
            {
                Name = name,
                OutputColor = color,
                MixColor = color,
            });
        }
    }
}
