using GalvaVan.Utilities;
using System;
using System.Windows;
using System.Windows.Data;

namespace GalvaVan.Converter
{
    /// <summary>
    /// Turns a vertex count, a width and a height into the points of a polygon outline.
    /// </summary>
    public class PolygonFrameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The values must be in the order count, width, height, as bound by the multi-binding.
            // A graphic made by its template has no element yet when its bindings first ask.
            if (Array.IndexOf(values, DependencyProperty.UnsetValue) >= 0) return DependencyProperty.UnsetValue;
            int count = System.Convert.ToInt32(values[0]);
            double w = System.Convert.ToDouble(values[1]);
            double h = System.Convert.ToDouble(values[2]);
            return PolygonPointsUtility.MakePolygonVertex(new Size(w, h), count);
        }
        
        /// <summary>
        /// The conversion is one-way; no values are recovered from the points.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
