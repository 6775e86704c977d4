/*
 * Picks the preview pen colour from three bound values: a visibility flag, the graphic's XElement
 * and an int. It returns UnsetValue when inputs are missing or unusable, Transparent when the
 * graphic is hidden or filtered out, and otherwise the element's Color attribute.
 */
using System;
using System.Xml.Linq;
using System.Drawing;
using System.Windows;

namespace GalvaVan.Converter {
    class PreviewPenColorConverter : System.Windows.Data.IMultiValueConverter {
        #region IMultiValueConverter メンバ

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // UnsetValue makes the binding fall back to its default rather than take a colour.
            if (values.Length < 3 || values[0].ToString().Length <= 0 ||
                values[1] == null || values[2] == null) { return System.Windows.DependencyProperty.UnsetValue; }

            bool isvisibility = System.Convert.ToBoolean(values[0]);
            if (!isvisibility) { return System.Windows.Media.Colors.Transparent; }
            XElement xelement = values[1] as XElement;
            if (xelement == null) { return System.Windows.DependencyProperty.UnsetValue; }

            // Elements with a non-zero SpotColorType are hidden while values[2] is 0. values[2]
            // must be a boxed int, or the cast throws.
            if (GalvaVan.Utilities.XElementUtility.XParserInt(xelement, "SpotColorType") != 0  && (int)values[2] == 0) {
                return System.Windows.Media.Colors.Transparent;
            } // end of if

            return GalvaVan.Utilities.XElementUtility.XParserColor(xelement, "Color");
        } // end of Convert

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            return null;
        } // end of ConvertBack

        #endregion
    } // end of PreviewPenColorConverter
}
