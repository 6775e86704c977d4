/*
 * A one-way WPF converter that turns a line-type name into a dash pattern, given as a
 * DoubleCollection, for text graphics. Any unknown name yields an empty collection, which draws a
 * solid line.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace GalvaVan.Converter
{
    public class LineTypeConverterTextGraphic : IValueConverter
    {
        /// <summary>
        /// Maps each line-type name to its dash array. The lengths are in multiples of the stroke
        /// thickness.
        /// </summary>
        protected Dictionary<string, DoubleCollection> _lTypeDictionary = new Dictionary<string, DoubleCollection>();

        public LineTypeConverterTextGraphic()
        {
            DoubleCollection doubleCollection = new DoubleCollection();
         
            doubleCollection = new DoubleCollection();
            // In this pattern, a dash of 1 is followed by a gap of 3.
            doubleCollection.Add(1);
            doubleCollection.Add(3);
            _lTypeDictionary.Add("DashedLine", doubleCollection);

            doubleCollection = new DoubleCollection();
            doubleCollection.Add(1);
            doubleCollection.Add(2);
            // The zero entries are zero-length dashes set between gaps of 2.
            doubleCollection.Add(0);
            doubleCollection.Add(2);
            _lTypeDictionary.Add("DashedShortDashedLine", doubleCollection);

            doubleCollection = new DoubleCollection();
            doubleCollection.Add(1);
            doubleCollection.Add(2);
            doubleCollection.Add(0);
            doubleCollection.Add(2);
            doubleCollection.Add(0);
            doubleCollection.Add(2);
            _lTypeDictionary.Add("DashedDoubleShortDashedLine", doubleCollection);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be non-null; ToString is called on it directly.
            string lineTypeName = value.ToString();
            DoubleCollection returnCollection = new DoubleCollection();
            if (_lTypeDictionary.ContainsKey(lineTypeName))
            {
                // The stored collection is returned itself, so every binding with this name shares
                // one instance.
                returnCollection = _lTypeDictionary[lineTypeName];
            }
            return returnCollection;
        }
        /// <summary>
        /// Returns null: a dash pattern is never mapped back to a name.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }

}
