using System.Collections.Generic;
using System.Windows.Controls;
using GalvaVan.Common;
using GalvaVan.Utilities;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// The spot colours offered by the colour dialog, one list per spot colour type: index 0 holds
    /// the special colours (SolidColor.SpotBasic) and index 1 the silver depths
    /// (SolidColor.SpotSilver), both taken from CustomColorInfoHolder. Each list maps the spot
    /// colour name to a swatch showing its screen colour.
    /// </summary>
    public class MetallicColorDictionary
    {
        private static MetallicColorDictionary _instance;

        public static MetallicColorDictionary Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MetallicColorDictionary();
                }
                return _instance;
            }
        }

        private int _currentIndex;

        /// <summary>
        /// The list that GetCurrentDictionary returns; any value other than 1 selects the special
        /// colours.
        /// </summary>
        public int CurrentIndex
        {
            get { return _currentIndex; }
            set { _currentIndex = value; }
        }

        private MetallicColorDictionary()
        {
            _currentIndex = 0;
        }

        /// <summary>
        /// Builds the swatches of the current list in custom colour order. New swatches are made on
        /// each call, so a dialog can place them without taking them from an earlier one.
        /// </summary>
        public Dictionary<string, Border> GetCurrentDictionary()
        {
            int start = CustomColorInfoHolder.SpecialColorStart;
            int count = CustomColorInfoHolder.SpecialColorCount;
            if (_currentIndex == 1)
            {
                start = CustomColorInfoHolder.SilverStart;
                count = CustomColorInfoHolder.SilverCount;
            }

            var swatches = new Dictionary<string, Border>();
            for (int i = start; i < start + count; i++)
            {
                CustomColorInfo info = CustomColorInfoHolder.Instance[i];
                Border swatch = ColorUtility.GenerateShowMetalicItemFromColor(info.MixColor);
                swatch.ToolTip = info.Name;
                swatches.Add(info.Name, swatch);
            }
            return swatches;
        }
    }
}
