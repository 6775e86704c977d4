using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Maps a font style ID (0 regular, 1 bold, 2 italic, 3 bold italic) to the action that
    /// applies it to the selected text graphic: the selected characters get the style, or every
    /// character when nothing is selected, and the graphic's style is updated so it redraws.
    /// </summary>
    public class FontStyleStateDictionary : Dictionary<int, Action>
    {
        private static FontStyleStateDictionary singleton = new FontStyleStateDictionary();

        public static FontStyleStateDictionary Instance
        {
            get
            {
                return singleton;
            }
        }

        private FontStyleStateDictionary()
        {
            // Bit 1 is italic (stored as 2) and bit 0 is bold (stored as 1).
            for (int id = 0; id < 4; id++)
            {
                int italic = id & 0x0002;
                int bold = id & 0x0001;
                this.Add(id, () => ApplyFontStyle(italic, bold));
            }
        }

        private static void ApplyFontStyle(int italic, int bold)
        {
            TextGraphic text = SelectorUtility.GetInstance().SelectedItems.First() as TextGraphic;
            IEnumerable<XElement> characters = (text.DataContext as XElement).Elements("TextCharacters");
            if (text.target.SelectionLength != 0)
            {
                characters = characters.Skip(text.target.SelectionStart).Take(text.target.SelectionLength);
            }
            foreach (XElement character in characters.ToList())
            {
                XElementUtility.SetAttribute(character, "ItalicType", italic);
                XElementUtility.SetAttribute(character, "BoldType", bold);
            }
            text.FontStyle = italic == 0 ? FontStyles.Normal : FontStyles.Italic;
        }
    }
}
