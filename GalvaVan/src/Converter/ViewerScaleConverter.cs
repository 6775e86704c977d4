/*
 * Makes a uniform ScaleTransform from one bound number, so a viewer zooms both axes by the same
 * factor.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace GalvaVan.Converter {
    public class ViewerScaleConverter : IValueConverter {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            ScaleTransform scale = new ScaleTransform();
            // A value of 1.5 gives ScaleX = ScaleY = 1.5, which is 150%.
            double factor = double.Parse(value.ToString());
            scale.ScaleX = factor;
            scale.ScaleY = factor;
            return scale;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            return null;
        }
        #endregion
    }
}
