/*
 * Holds the styling of a single text character: font, bold and italic kinds, weight, spacing, edge
 * and fill colours, decoration switches and the character itself. TextGraphicProperty keeps a list
 * of these and copies each one through Clone.
 */
using System.Windows.Media;

namespace DataPool.Graphic.VectorGraphic
{
	public class TextCharProperty
	{
		/// <summary>
		/// The bold values 0x01 and 0x04 and the italic values 0x02 and 0x08 use disjoint bits, so
		/// one of each could be ORed into one int without clashing; this class stores them in
		/// separate properties.
		/// </summary>
		public const int BoldTypeNormal = 0x00;
		public const int BoldTypeBold = 0x01;
		public const int BoldTypeVariable = 0x04;

		public const int ItalicTypeNormal = 0x00;
		public const int ItalicTypeItalic = 0x02;
		public const int ItalicTypeVariable = 0x08;

		public string FontName { get; set; }

		public int BoldType { get; set; }

		public int ItalicType { get; set; }

		public double Weight { get; set; }

		public double TextCharSpacing { get; set; }

		public Color TextEdgeColor { get; set; }

		public Color TextFillColor { get; set; }

		public bool IsEctype { get; set; }

		public bool IsOpenFace { get; set; }

		public bool IsShadow { get; set; }

		public bool IsUnderlined { get; set; }

		public char TextCharacter { get; set; }

		/// <summary>
		/// Defaults are Arial, normal bold and italic, weight 0, spacing 100, black edge and fill,
		/// all switches off, and '\0' as the character.
		/// </summary>
		public TextCharProperty()
		{
			this.FontName = "Arial";

			this.BoldType = TextCharProperty.BoldTypeNormal;

			this.ItalicType = TextCharProperty.ItalicTypeNormal;

			this.Weight = 0;

			this.TextCharSpacing = 100;

			this.TextEdgeColor = System.Windows.Media.Colors.Black;

			this.TextFillColor = System.Windows.Media.Colors.Black;

			this.IsEctype = false;

			this.IsOpenFace = false;

			this.IsShadow = false;

			this.IsUnderlined = false;

			this.TextCharacter = '\0';
		}

		/// <summary>
		/// The colours are rebuilt from their R, G and B channels with Color.FromRgb; every other
		/// value is copied directly.
		/// </summary>
		public TextCharProperty Clone()
		{
			return new TextCharProperty() {
				FontName = this.FontName,
				BoldType = this.BoldType,
				ItalicType = this.ItalicType,
				Weight = this.Weight,
				TextCharSpacing = this.TextCharSpacing,
				TextEdgeColor = Color.FromRgb(this.TextEdgeColor.R, this.TextEdgeColor.G, this.TextEdgeColor.B),
				TextFillColor = Color.FromRgb(this.TextFillColor.R, this.TextFillColor.G, this.TextFillColor.B),
				IsEctype = this.IsEctype,
				IsOpenFace = this.IsOpenFace,
				IsShadow = this.IsShadow,
				IsUnderlined = this.IsUnderlined,
				TextCharacter = this.TextCharacter
			};
		}
	}
}
