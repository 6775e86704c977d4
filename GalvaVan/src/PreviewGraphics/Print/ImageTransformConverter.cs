/*
 * Holds two one-way WPF binding converters for preview images. ImageTransformConverter reads an
 * angle and a skew from a multi-binding, builds a rotation and a skew along X, and combines them
 * with TransformUtility.AddTransformGroup. ImageGraphicConverter loads a BitmapImage from the
 * bound value read as a URI. ConvertBack returns null in both.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using NSPreviewGraphics = GalvaVan.PreviewGraphics;
using System.Windows.Media;
using System.Windows;
using System.Printing;
using GalvaVan.Utilities;

namespace GalvaVan.PreviewGraphics.Print
{
    //--------------------------------------------------------------
    // 変換情報の編集
    //--------------------------------------------------------------
    public class ImageTransformConverter : IMultiValueConverter
    {
        public object Convert(object[] values,Type targetType, object parameter, System.Globalization.CultureInfo culture) {
              
            // When either value's text is empty the binding gets null instead of a transform.
            if( values[0].ToString().Length < 1 || values[1].ToString().Length < 1 ) return null;
            double angle = System.Convert.ToDouble(values[0]);
            double skew = System.Convert.ToDouble(values[1]);
            RotateTransform r_Transform = new RotateTransform(angle);
            // Only the X skew angle is set; the Y skew stays 0.
            SkewTransform s_Transform = new SkewTransform(skew, 0);
            return TransformUtility.AddTransformGroup(r_Transform,s_Transform);
        }
        //--------------------------------------------------------------------**
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture){
            return null;
        }
    }
        public class ImageGraphicConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
              // The whole value text is used as the URI, so it must be an absolute URI or the Uri
              // constructor throws.
              Uri uri= new Uri(value.ToString());  
              return new System.Windows.Media.Imaging.BitmapImage(uri);
        }
        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
