/*
 * Parses, range-checks and formats numeric text box input whose limits are in millimetres. Inch
 * input is multiplied by 25.4 before comparison. SetTextValue converts back for display, and a
 * failed parse shows a warning and reselects the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.Utilities
{
	/// <summary>
	/// InputValueUtilityクラス。テキストボックスの入力値を取り扱う。
	/// </summary>
	public static class InputValueUtility
	{
		static private string INPUT_STRING = "InputString";
		static public double INCH = 25.4;

		public static bool IsNumericalValue(TextBox box, Window dlg, out double val)
		{
			bool isVal = Double.TryParse(box.Text, out val);
			if (!isVal)
			{
				ShowMessageUtility.ShowWarningMessage(INPUT_STRING, dlg);
				TextBoxFoucus(box);
			}
			return isVal;
		}

		public static bool IsUpperLimit(double val, double upper, bool isInch)
		{
			bool result = true;
			double value = val;
			if (isInch)
			{
				value *= INCH;
				// Only the upper check rounds to two decimals, so 3.937 in (99.9998 mm) reads as
				// 100.00 and passes an upper limit of 100.
				value = Double.Parse(value.ToString("f2"));
			}
			if (upper < value)
			{
				result = false;
			}
			return result;
		}

		public static bool IsLowerLimit(double val, double lower, bool isInch)
		{
			bool result = true;
			double value = val;
			if (isInch)
			{
				value *= INCH;
			}
			if (value < lower)
			{
				result = false;
			}
			return result;
		}

		public static double SetTextValue(TextBox box, double d, bool isInch)
		{
			double tmp = d;
			// Values are truncated, not rounded. In inches, 100 mm gives 100000 / 25.4 = 3937.007,
			// floored to 3937, shown as 3.937. In millimetres, 12.349 gives 12.34.
			if (isInch)
			{
				tmp *= 1000;
				tmp = Math.Floor(tmp / INCH);
				tmp /= 1000;
			}
			else
			{
				tmp *= 100;
				tmp = Math.Floor(tmp);
				tmp /= 100;
			}
			box.Text = tmp.ToString();
			return tmp;
		}

		public static void TextBoxFoucus(TextBox box)
		{
			box.Focus();
			box.SelectAll();
		}

		public static void TextBoxFoucus(TextBox box, string message)
		{
			MessageBox.Show(message);
			box.Focus();
			box.SelectAll();
		}

		public static string RestrictInput(TextBox box, int limit)
		{
			string readWordString = box.Text;
			int lengthTexts = readWordString.Length;

			if (lengthTexts > limit)
			{
				lengthTexts = limit;
			}

			// Text longer than the limit is cut to its first limit characters; shorter text is
			// returned whole.
			return readWordString.Substring(0, lengthTexts);
		}
	}
}
