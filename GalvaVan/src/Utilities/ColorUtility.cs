/*
 * Static WPF color helpers: byte packing, hex parsing, a swatch control, and conversions between
 * RGB and HSB or HSL in integer units (hue in degrees, the others in percent). They also build
 * linear and radial gradient brushes from gradation XML elements through XElementUtility, clamp
 * integers and collect solid fill colors from rectangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using System.Xml.Linq;

using GalvaVan.Utilities;

namespace GalvaVan.Utilities
{
	internal static class ColorUtility
	{
		/// <summary>
		/// Replaces the caller's array with a new 4-byte one in B, G, R, A order, the layout of one
		/// Bgra32 pixel.
		/// </summary>
		public static void CopyARGBtoByte(Color color, ref byte[] pixels)
		{
			pixels = new byte[4];
			pixels[0] = color.B;
			pixels[1] = color.G;
			pixels[2] = color.R;
			pixels[3] = color.A;
		}

		/// <summary>
		/// Parses each argument as a hex byte in A, R, G, B order; with fewer than four, the rest
		/// stay 0, a fifth throws IndexOutOfRangeException, and a value above FF throws
		/// OverflowException. Example: ("FF","80","00","00") gives opaque R=128.
		/// </summary>
		public static Color GenerateColorFromHex(params string[] items)
		{
			byte[] colors = new byte[4];
			int i = 0;
			foreach (string str in items)
			{
				colors[i] = byte.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier);
				i++;
			}
			return Color.FromArgb(colors[0], colors[1], colors[2], colors[3]);
		}

		public static Border GenerateShowMetalicItemFromColor(Color color)
		{
			return new Border()
			{
				Background = new SolidColorBrush(color),
				BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Black),
				BorderThickness = new Thickness(1),
				Width = 35,
				Height = 14
			};
		}

		/// <summary>
		/// Brightness is the largest channel, saturation the spread divided by it, and hue the
		/// dominant channel's sector (0 red, 2 green, 4 blue) plus an offset, times 60; grey and
		/// black give hue and saturation 0. Example: 255,128,0 gives h = 0.502·60 ≈ 30, saturation
		/// 100, brightness 100.
		/// </summary>
		public static void RgbToHsb(System.Windows.Media.Color color, out int hue, out int saturation, out int brightness)
		{
			double r = color.R / 255.0;
			double g = color.G / 255.0;
			double b = color.B / 255.0;

			double min = Math.Min(Math.Min(r, g), b);
			double max = Math.Max(Math.Max(r, g), b);

			double h, s, v = max;

			double diff = max - min;

			if (max == 0 || diff == 0)
			{
				s = 0;
				h = 0;
			}
			else
			{
				s = diff / max;

				if (r == max)
				{
					h = (g - b) / diff;
				}
				else if (g == max)
				{
					h = 2 + (b - r) / diff;
				}
				else
				{
					h = 4 + (r - g) / diff;
				}
			}

			// A red-dominant color with blue above green gives a negative h, e.g. −30 wraps to
			// 330.
			h *= 60;
			if (h < 0)
				h += 360;
			else if (h > 360)
				h -= 360;

			// Convert.ToInt32 rounds half to even, and 359.6 rounds to 360.
			hue = Convert.ToInt32(h);
			saturation = Convert.ToInt32(s * 100);
			brightness = Convert.ToInt32(v * 100);
		}

		/// <summary>
		/// pH = h·6 mod 6 picks sector i and fraction p; c, a and d are the floor, falling and
		/// rising channel levels. Example: 30, 100, 100 gives i=0, p=0.5, d=0.5, so R=255, G=128
		/// (ToByte rounds 127.5 to even), B=0. A negative hue matches no case and yields black.
		/// </summary>
		public static Color HsbToRgb(int hue, int saturation, int brightness)
		{
			double h = hue / 360.0;

			double s = saturation / 100.0;

			double v = brightness / 100.0;

			double r = 0;
			double g = 0;
			double b = 0;

			if (s == 0)
			{
				r = v;
				g = v;
				b = v;
			}
			else
			{
				double pH = h * 6 % 6;
				int i = (int)Math.Floor(pH);

				double p = pH - i;

				double c = v * (1 - s);

				double a = v * (1 - s * p);

				double d = v * (1 - s * (1 - p));

				switch (i)
				{
					case 0:
						r = v;
						g = d;
						b = c;
						break;
					case 1:
						r = a;
						g = v;
						b = c;
						break;
					case 2:
						r = c;
						g = v;
						b = d;
						break;
					case 3:
						r = c;
						g = a;
						b = v;
						break;
					case 4:
						r = d;
						g = c;
						b = v;
						break;
					case 5:
						r = v;
						g = c;
						b = a;
						break;
				}
			}

			return Color.FromRgb(Convert.ToByte(r * 255), Convert.ToByte(g * 255), Convert.ToByte(b * 255));
		}

		/// <summary>
		/// Equal channels give hue and saturation 0 and luminance equal to the channel; otherwise
		/// luminance is the midpoint of max and min. Example: pure red gives L=0.5, S=1/(2−1−0)=1,
		/// H=0, so (0, 100, 50).
		/// </summary>
		public static void RgbToHsl(System.Windows.Media.Color color, out int hue, out int saturation, out int luminance)
		{
			double R = color.R / 255.0;
			double G = color.G / 255.0;
			double B = color.B / 255.0;

			// Min Max
			double Max = Math.Max(R, Math.Max(G, B));
			double Min = Math.Min(R, Math.Min(B, G));

			double H, S, L;
			if (R == G && R == B)
			{
				H = 0;
				S = 0;
				L = R;
			}
			else
			{
				L = (Min + Max) / 2;

				// Light colors divide by 2−Max−Min, so that saturation stays within 0..1.
				if (L >= 0.5)
				{
					S = (Max - Min) / (2 - Max - Min);
				}
				else
				{
					S = (Max - Min) / (Max + Min);
				}

				if (R == Max)
				{
					H = (G - B) / (Max - Min);
				}
				else if (G == Max)
				{
					H = 2 + ((B - R) / (Max - Min));
				}
				else
				{
					H = 4 + ((R - G) / (Max - Min));
				}

				H /= 6;

				if (H < 0)
					H += 1;
			}

			if (H < 0) H = 0;
			if (H > 1) H = 1;

			if (S < 0) S = 0;
			if (S > 1) S = 1;

			if (L < 0) L = 0;
			if (L > 1) L = 1;

			hue = Convert.ToInt32(H * 360);
			saturation = Convert.ToInt32(S * 100);
			luminance = Convert.ToInt32(L * 100);
		}

		/// <summary>
		/// TMP2 is the upper channel level and TMP1 = 2L − TMP2 the lower; each channel's hue is
		/// shifted by ±1/3, wrapped into 0..1 and passed through a piecewise ramp. Example: 0, 100,
		/// 50 gives TMP2=1, TMP1=0, tmpR=1/3 so R=1, tmpG=0 so G=0, tmpB=2/3 so B=0.
		/// </summary>
		public static Color HslToRgb(int hue, int saturation, int luminance)
		{
			double H = hue / 360.0;

			double S = saturation / 100.0;
			double L = luminance / 100.0;

			double R, G, B;
			double TMP1;
			if (S == 0)
			{
				R = L;
				G = L;
				B = L;
			}
			else
			{
				double TMP2;
				if (L < 0.5)
				{
					TMP2 = L * (1 + S);
				}
				else
				{
					TMP2 = (L + S) - (L * S);
				}

				TMP1 = 2 * L - TMP2;

				double tmpR, tmpG, tmpB;
				tmpR = H + 1.0 / 3;
				if (tmpR > 1)
				{
					tmpR -= 1;
				}

				tmpG = H;

				tmpB = H - 1.0 / 3;
				if (tmpB < 0)
				{
					tmpB += 1;
				}

				if (tmpR < 1.0 / 6)
				{
					R = TMP1 + (TMP2 - TMP1) * 6 * tmpR;
				}
				else if (tmpR < .5)
				{
					R = TMP2;
				}
				else if (tmpR < 2.0 / 3)
				{
					R = (TMP1 + (TMP2 - TMP1) * (2.0 / 3 - tmpR) * 6);
				}
				else
				{
					R = TMP1;
				}

				if (tmpG < 1.0 / 6)
				{
					G = TMP1 + (TMP2 - TMP1) * 6 * tmpG;
				}
				else if (tmpG < .5)
				{
					G = TMP2;
				}
				else if (tmpG < 2.0 / 3)
				{
					G = (TMP1 + (TMP2 - TMP1) * (2.0 / 3 - tmpG) * 6);
				}
				else
				{
					G = TMP1;
				}

				if (tmpB < 1.0 / 6)
				{
					B = TMP1 + (TMP2 - TMP1) * 6 * tmpB;
				}
				else if (tmpB < .5)
				{
					B = TMP2;
				}
				else if (tmpB < 2.0 / 3)
				{
					B = (TMP1 + (TMP2 - TMP1) * (2.0 / 3 - tmpB) * 6);
				}
				else
				{
					B = TMP1;
				}
			}

			if (H < 0) H = 0;
			if (S < 0) S = 0;
			if (L < 0) L = 0;
			if (H > 1) H = 1;
			if (S > 1) S = 1;
			if (L > 1) L = 1;

			return Color.FromRgb(Convert.ToByte(R * 255), Convert.ToByte(G * 255), Convert.ToByte(B * 255));
		}

		/// <summary>
		/// StartPoint becomes the center, EndPoint's X and Y become the two radii, and Highlight
		/// becomes the gradient origin.
		/// </summary>
		public static RadialGradientBrush MakeRadialGradientBrush(XElement xGradation)
		{
			RadialGradientBrush rgb = new RadialGradientBrush();
			rgb.Center = XElementUtility.XParserPoint(xGradation, "StartPoint");
			Point PointXY = XElementUtility.XParserPoint(xGradation, "EndPoint");
			rgb.RadiusX = PointXY.X;
			rgb.RadiusY = PointXY.Y;
			rgb.GradientOrigin = XElementUtility.XParserPoint(xGradation, "Highlight");
			rgb.GradientStops = MakeGradientStopCollection(xGradation);

			return rgb;
		}

		public static LinearGradientBrush MakeLinearGradientBrush(XElement xGradation)
		{
			LinearGradientBrush lgb = new LinearGradientBrush();
			lgb.StartPoint = XElementUtility.XParserPoint(xGradation, "StartPoint");
			lgb.EndPoint = XElementUtility.XParserPoint(xGradation, "EndPoint");
			lgb.GradientStops = MakeGradientStopCollection(xGradation);
			return lgb;
		}

		/// <summary>
		/// One stop per element from GetColorStops, in the order returned; no elements give an
		/// empty collection.
		/// </summary>
		public static GradientStopCollection MakeGradientStopCollection(XElement xGradation)
		{
			GradientStopCollection gsc = new GradientStopCollection();
			List<XElement> xColorStops = XElementUtility.GetColorStops(xGradation);
			foreach (XElement xColorStop in xColorStops)
			{
				GradientStop gs = new GradientStop();
				gs.Color = XElementUtility.XParserColor(xColorStop, "Color");
				gs.Offset = XElementUtility.XParserDouble(xColorStop, "Offset");
				gsc.Add(gs);
			}
			return gsc;
		}

		/// <summary>
		/// Example: (120, 0, 100) returns 100.
		/// </summary>
		public static int CheckUpperLowerLimit(int value, int lower, int upper)
		{
			int result = value;
			if (value < lower)
			{
				result = lower;
			}
			else if (value > upper)
			{
				result = upper;
			}
			return result;
		}

		/// <summary>
		/// Rectangles with no fill or a non-solid brush are skipped, so the list can be shorter
		/// than rects and its indices need not match.
		/// </summary>
		public static List<Color> CollectBasisColors(List<System.Windows.Shapes.Rectangle> rects)
		{
			List<Color> colors = new List<Color>();
			foreach (System.Windows.Shapes.Rectangle rect in rects)
			{
				if (rect.Fill != null && rect.Fill is SolidColorBrush)
				{
					colors.Add((rect.Fill as SolidColorBrush).Color);
				}
			}

			return colors;
		}
	}
}
