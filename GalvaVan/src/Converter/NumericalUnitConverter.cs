/*
 * Formats a stored number for display in the unit chosen in the preferences. When inches are
 * selected, the number is divided by InputValueUtility.INCH and shown with three decimals.
 * Otherwise it is shown unchanged with two decimals, e.g. 12.3 becomes "12.30".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GalvaVan.Converter
{
    /// <summary>
    /// 数値の単位を切り替える為のコンバータ
    /// </summary>
    public class NumericalUnitConverter : IValueConverter
    {
        #region IValueConverter メンバ
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = "";
            bool isInch = DataPool.DataPool.Instance.Preference.IsUnitInch;
            // Parses the text form using the current thread culture; text that is not a number
            // throws here.
            double origin = Double.Parse(value.ToString());

            //倍率算定
            if (isInch)
            {
                result = "{0:f3}";
                origin = origin / Utilities.InputValueUtility.INCH;
            }
            else
            {
                result = "{0:f2}";
            }
            // Formatting uses the current thread culture, not the culture argument passed to the
            // converter.
            return string.Format(result, origin);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the incoming value as a three-decimal string without applying the inch
            // factor.
            string result = "{0:f3}";
            return string.Format(result, value);
        }
        #endregion
    }

}
