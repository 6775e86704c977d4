/*
 * Turns a bound rotation angle and skew angle, both in degrees, into one transform group: rotation
 * first, then an X-axis skew.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;


using GalvaVan.Utilities;

namespace GalvaVan.OutputGraphics.Cut
{
	public class CurveTransformConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// If either value renders as empty text, the converter returns null, so no transform
			// is produced.
			if (values[0].ToString().Length < 1 || values[1].ToString().Length < 1)
			{
				return null;
			}

			var rotate = System.Convert.ToDouble(values[0]);
			var skew = System.Convert.ToDouble(values[1]);

			var transform1 = new RotateTransform(rotate);
			var transform2 = new SkewTransform(skew, 0);

			return TransformUtility.AddTransformGroup(transform1, transform2);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
