/*
 * Describes a text object: alignment, vertical mode, fit-curve settings, per-line and
 * per-character styles, the text string and its size and spacing factors. The constructor sets the
 * defaults from the constants, and Clone builds a new instance whose lists hold clones of each
 * curve, line and character entry.
 */
using System.Collections.Generic;
using System.Windows;

using DataPool.Common;

namespace DataPool.Graphic.VectorGraphic
{
	public class TextGraphicProperty : IRWorksProperty
	{
		public const double DefaultFontPoint = 24;

		public const double DefaultWhitespace = 0;
		public const double DefaultLinespace = 1;
		public const double DefaultCharWidth = 1;
		public const double DefaultCharHeight = 1;

		/// <summary>
		/// Line-alignment values 0 to 5 equal TextLineProperty.TextAlignTypeEnum Left to Bottom, so
		/// a value of one can be cast to the other.
		/// </summary>
		public const int LignAlimentLeft = 0x00;
		public const int LignAlimentRight = 0x01;
		public const int LignAlimentCenter = 0x02;
		public const int LignAlimentUniform = 0x03;
		public const int LignAlimentTop = 0x04;
		public const int LignAlimentBottom = 0x05;

		public const int VerticalAligmentBottom = 0x00;
		public const int VerticalAligmentCenter = 0x01;
		public const int VerticalAligmentTop = 0x02;

		/// <summary>
		/// These are the values stored in FitCurveState, which the constructor sets to FIT_NONE.
		/// </summary>
		public const int FIT_NONE = 0x00;
		public const int FIT_PRESETCURVE = 0x01;
		public const int FIT_USERCURVE = 0x02;

		public int PropertyId { get; set; }

		public int LineAlignType { get; set; }

		public bool IsVertical { get; set; }

		/// <summary>
		/// Starts at -1 on construction.
		/// </summary>
		public int FitCurveId { get; set; }

		public List<CurveProperty> Curves { get; set; }

		public int VerticalAligment { get; set; }

		public List<TextLineProperty> TextLines { get; set; }

		public List<TextCharProperty> TextCharacters { get; set; }

		public string Text { get; set; }

		public double FontPoint { get; set; }

		public double Whitespace { get; set; }

		public double Linespace { get; set; }

		public double CharWidth { get; set; }

		public double CharHeight { get; set; }

		public double TextWeight { get; set; }

		public int FitCurveState { get; set; }

		public bool IsOverlap { get; set; }

		public TextGraphicProperty()
		{
			PropertyId = -1;

			LineAlignType = LignAlimentLeft;

			IsVertical = false;

			FitCurveId = -1;

			VerticalAligment = VerticalAligmentBottom;

			TextLines = new List<TextLineProperty>();

			Text = "";

			FontPoint = DefaultFontPoint;

			Curves = new List<CurveProperty>();

			TextCharacters = new List<TextCharProperty>();

			Whitespace = DefaultWhitespace;
			Linespace = DefaultLinespace;
			CharWidth = DefaultCharWidth;
			CharHeight = DefaultCharHeight;
			// TextWeight takes DefaultCharWidth, which is 1, the same value as DefaultCharHeight
			// and DefaultLinespace.
			TextWeight = DefaultCharWidth;
			FitCurveState = FIT_NONE;
			IsOverlap = true;
		}

		/// <summary>
		/// Each list is new and filled entry by entry, so adding or removing entries in the copy
		/// leaves this instance's lists unchanged; all seventeen properties are copied.
		/// </summary>
		public IRWorksProperty Clone()
		{
			TextGraphicProperty props = new TextGraphicProperty();

			props.PropertyId = this.PropertyId;

			props.LineAlignType = this.LineAlignType;

			props.IsVertical = this.IsVertical;

			props.FitCurveId = this.FitCurveId;

			props.VerticalAligment = this.VerticalAligment;

			foreach (CurveProperty curveProp in this.Curves) {
				props.Curves.Add(curveProp.Clone());
			}

			foreach (TextLineProperty textProp in this.TextLines) {
				props.TextLines.Add(textProp.Clone());
			}

			foreach (TextCharProperty charProp in this.TextCharacters) {
				props.TextCharacters.Add(charProp.Clone());
			}

			props.Text = this.Text;

			props.FontPoint = this.FontPoint;

			props.Whitespace = this.Whitespace;
			props.Linespace = this.Linespace;
			props.CharWidth = this.CharWidth;
			props.CharHeight = this.CharHeight;
			props.FitCurveState = this.FitCurveState;
			props.IsOverlap = this.IsOverlap;
			props.TextWeight = this.TextWeight;

			return props;
		}
	}
}
