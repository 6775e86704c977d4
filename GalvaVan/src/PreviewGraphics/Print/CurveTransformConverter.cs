/*
 * Multi-value converter that turns a bound rotation angle and a horizontal skew angle into one
 * transform group, with the rotation listed before the skew. ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using GalvaVan.Utilities;

namespace GalvaVan.PreviewGraphics.Print
{
	public class CurveTransformConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// If either value's text is empty, null is returned in place of a transform.
			if (values[0].ToString().Length < 1 || values[1].ToString().Length < 1)
			{
				return null;
			}
			// Numbers and numeric strings are both accepted; for example, "30" and "10" give a
			// 30-degree rotation and a 10-degree skew along X.
			var angle = System.Convert.ToDouble(values[0]);
			var skew = System.Convert.ToDouble(values[1]);
			var rotate = new RotateTransform(angle);
			var sk = new SkewTransform(skew, 0);
			return TransformUtility.AddTransformGroup(new Transform[]{ rotate, sk});
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}

}
