/*
 * Builds the brush that shows a selected fill from four bound values. values[0] picks the path:
 * true makes an image brush from the index in values[2] and the text of values[3], and false
 * parses values[1] as a color. An unset or null input yields black or UnsetValue, so the binding
 * falls back.
 */
using GalvaVan.Dictionary;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace GalvaVan.Converter {
    public class ShowSelectedColorConverter : IMultiValueConverter {
        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            System.Windows.Media.Brush brush = null;
            // Black is returned before the flag is read, so an unset color or a null values[3]
            // never reaches the parsing below.
            if ( values[ 1 ] == DependencyProperty.UnsetValue || values[ 3 ] == null ) {
                return System.Windows.Media.Brushes.Black;
            }

            bool has_image = false;
            if ( !bool.TryParse( values[ 0 ].ToString(), out has_image ) ) {
                return DependencyProperty.UnsetValue;
            }

            if ( has_image ) {
                int index = 0;
                // A non-numeric index or an empty values[3] string stops the image path.
                if ( !int.TryParse( values[ 2 ].ToString(), out index ) || values[ 3 ].ToString().Length < 1 ) {
                    return DependencyProperty.UnsetValue;
                }

                brush = VariousBrushesDictionary.Instance.MakeImageBrush( index, values[ 3 ].ToString() );
            } else {
                // Replaces the leading '#' with "0x" before FromHtml converts it, then copies its
                // alpha, red, green and blue bytes into a WPF color.
                var color = values[ 1 ].ToString().Replace( "#", "0x" );
                var converter = ColorTranslator.FromHtml( color );
                brush = new SolidColorBrush( System.Windows.Media.Color.FromArgb( converter.A, converter.R, converter.G, converter.B ) );
            }
            return brush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            return null;
        }


        #endregion
    }
}
