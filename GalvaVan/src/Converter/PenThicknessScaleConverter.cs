/*
 * Scales a pen thickness for a multi-binding. values[0] must be a string holding a number, and
 * values[1] must be a boxed double.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GalvaVan.Converter
{
    public class PenThicknessScaleConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The result is the thickness times the scale times a fixed factor, e.g. "2" with 1.5
            // gives 3 times that factor. ConvertBack is not supported and returns null.
            return double.Parse(values[0] as string) * (double)values[1] * 0.35277777777777775;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
