/*
 * Styles one text line: its alignment, line spacing (default 100) and head indent (default 0);
 * Clone copies all three.
 */
using System.Windows;

namespace DataPool.Graphic.VectorGraphic
{
	public class TextLineProperty
	{
		/// <summary>
		/// The numbers match the LignAliment constants in TextGraphicProperty, Left 0 through
		/// Bottom 5.
		/// </summary>
		public enum TextAlignTypeEnum
		{
			Left = 0x00,
			Right = 0x01,
			Center = 0x02,
			Uniform = 0x03,

			Top = 0x04,
			Bottom = 0x05
		};

		public TextAlignTypeEnum TextAlignType { get; set; }

		public double TextLineSpacing { get; set; }

		public double LineHeadIndent { get; set; }

		public TextLineProperty()
		{
			this.TextAlignType = TextAlignTypeEnum.Left;

			this.TextLineSpacing = 100;

			this.LineHeadIndent = 0;
		}

		public TextLineProperty Clone()
		{
			return new TextLineProperty() {
				TextAlignType = this.TextAlignType,
				TextLineSpacing = this.TextLineSpacing,
				LineHeadIndent = this.LineHeadIndent
			};
		}
	}
}
