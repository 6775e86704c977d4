using System;
using System.Globalization;
using System.Windows.Data;

namespace GalvaVan.ControlLibrary
{
    /// <summary>
    /// Checks a radio button when the bound enum value has the name given as ConverterParameter;
    /// checking the button writes that value back, unchecking writes nothing.
    /// </summary>
    public class EnumMatchConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }
            return value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
            {
                return Enum.Parse(targetType, parameter.ToString());
            }
            return Binding.DoNothing;
        }
    }
}
