/*
 * Turns five bound values into the vertex points of a star: angle, width, height, pressure and an
 * "x,y" offset text. These are passed to PolygonPointsUtility.MakeStarVertex. Any unset input
 * makes the whole result UnsetValue, so no partial star is drawn.
 */
using System;
using System.Windows;
using System.Windows.Data;
using GalvaVan.Utilities;

namespace GalvaVan.Converter {
    public class StarFrameConverter : IMultiValueConverter {
        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A graphic made by its template has no element yet when its bindings first ask.
            if (Array.IndexOf(values, DependencyProperty.UnsetValue) >= 0) return DependencyProperty.UnsetValue;
            var angle = System.Convert.ToInt32(values[0]);
            var width = System.Convert.ToDouble(values[1]);
            var height = System.Convert.ToDouble(values[2]);
            var pressure = System.Convert.ToDouble(values[3]);
            // The offset is read from text. "12.5,3" gives x = 12.5 and y = 3. With no comma, or
            // with a part that does not parse, that coordinate stays 0.
            var offset = values[4].ToString();
            var split = offset.Split(',');
            double x = 0.0;
            double y = 0.0;
            if (split.Length > 1) {
                string x_property = split[0];
                string y_property = split[1];
                double.TryParse(x_property, out x);
                double.TryParse(y_property, out y);
            }
            var item = new Point(x, y);
            return PolygonPointsUtility.MakeStarVertex(new Size(width, height), angle, pressure, item);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            return null;
        }


        #endregion
    }
}
