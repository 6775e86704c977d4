/*
 * Converts a line type name into a WPF dash pattern for binding. Each converter instance builds
 * three named patterns once. A name that is not in the table gives an empty DoubleCollection,
 * which draws a solid stroke. GetDoubleCollection maps the same three names to fixed ints and does
 * not use the table.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace GalvaVan.Converter
{
  public class LineTypeConverter : IValueConverter
    {
        /// <summary>
        /// Keys are line type names. Values are dash arrays whose entries alternate dash and gap
        /// lengths, in multiples of the stroke thickness, as WPF reads StrokeDashArray.
        /// </summary>
        protected Dictionary<string, DoubleCollection> _lTypeDictionary = new Dictionary<string, DoubleCollection>();

      public LineTypeConverter()
      {
          DoubleCollection doubleTypeArray = new DoubleCollection();
         
          #region 점선 
          // DashedLine: dash 2, gap 2, repeating.
          doubleTypeArray = new DoubleCollection();
          doubleTypeArray.Add(2.0);
          doubleTypeArray.Add(2.0);
          _lTypeDictionary.Add("DashedLine", doubleTypeArray);
          #endregion 
          #region 일점쇄선 
          // DashedShortDashedLine: long dash 2, gap 1, short dash 1, gap 1.
          doubleTypeArray = new DoubleCollection();
          doubleTypeArray.Add(2.0);
          doubleTypeArray.Add(1.0);
          doubleTypeArray.Add(1.0);
          doubleTypeArray.Add(1.0);
          _lTypeDictionary.Add("DashedShortDashedLine", doubleTypeArray);
          #endregion 
          #region 이점쇄선 
          // DashedDoubleShortDashedLine: a long dash of 2 followed by two short dashes of 1, with
          // every gap 1.
          doubleTypeArray = new DoubleCollection();
          doubleTypeArray.Add(2.0);
          doubleTypeArray.Add(1.0);
          doubleTypeArray.Add(1.0);
          doubleTypeArray.Add(1.0);
          doubleTypeArray.Add(1.0);
          doubleTypeArray.Add(1.0);
          _lTypeDictionary.Add("DashedDoubleShortDashedLine", doubleTypeArray);
          #endregion 


        }
      #region ValueConverter Members
      
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The key is the value's string form, so an enum value works as well as a string if it
            // spells a table name. A found key returns the stored collection itself, so every
            // binding with that key shares one instance.
            string key = value.ToString();
            DoubleCollection doubleArray = new DoubleCollection();

            if (_lTypeDictionary.ContainsKey(key))
                doubleArray = _lTypeDictionary[key];

            return doubleArray;
      }

      /// <summary>
      /// Conversion runs one way only; ConvertBack returns null.
      /// </summary>
      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         return null;
      }

        /// <summary>
        /// Returns 1, 3 or 4 for the three known names and 0 for any other key.
        /// </summary>
        public int GetDoubleCollection(string key)
        {
            if (key == "DashedLine")
                return 1;
            else if (key == "DashedShortDashedLine")
                return 3;
            else if (key == "DashedDoubleShortDashedLine")
                return 4;

            return 0;
        }

      #endregion
   }
}
