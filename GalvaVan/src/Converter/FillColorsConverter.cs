/*
 * Multi-value binding converter that turns a fill pattern id plus two XElement parameter blocks
 * into a brush looked up in VariousBrushesDictionary. Any missing or unusable input yields
 * DependencyProperty.UnsetValue, so the binding falls back instead of failing.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Xml.Linq;
using GalvaVan.Dictionary;

namespace GalvaVan.Converter
{
    class FillColorsConverter : IMultiValueConverter
    {

        #region IMultiValueConverter メンバ

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs at least three values: a non-empty pattern id text and two non-null parameter
            // objects.
            if (values.Length < 3 || 0 >= values[0].ToString().Length || null == values[1] || null == values[2])
            {
                return DependencyProperty.UnsetValue;
            }

            int fillPatternId;
            // A non-numeric id such as "abc" ends here with UnsetValue rather than an exception.
            if (!Int32.TryParse(values[0].ToString(), out fillPatternId))
            {
                return DependencyProperty.UnsetValue;
            }

            XElement parameter1 = values[1] as XElement;
            XElement CalcParameter = values[2] as XElement;
            if (parameter1 == null || CalcParameter == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return VariousBrushesDictionary.Instance.GetFillBrush(fillPatternId, parameter1, CalcParameter);
        }

        /// <summary>
        /// The binding is one-way; nothing is converted back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

}
