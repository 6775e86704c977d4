/*
 * Pairs a sheet-cut graphic's type, None, Cut or Perforated, with a sheet colour under a
 * PropertyId. New instances are Cut and red, and Clone copies all three fields into a new
 * instance.
 */
using System.Windows.Media;

using DataPool.Common;

namespace DataPool.Product.SheetCutProduct
{
    public class SheetCutGraphicProperty : IRWorksProperty
    {
        /// <summary>
        /// Numbering differs from the print-and-cut enums: Cut is 1 here but 2 there, so casting
        /// values between them changes their meaning.
        /// </summary>
        public enum GraphicTypeEnum
        {
            None = 0,
            Cut = 1,
            Perforated = 2
        }

        public int PropertyId { get; set; }

        public GraphicTypeEnum GraphicType { get; set; }

        /// <summary>
        /// Color of the Sheet.
        /// </summary>
        public Color SheetColor { get; set; }

        public SheetCutGraphicProperty()
        {
            this.PropertyId = -1;
            this.GraphicType = GraphicTypeEnum.Cut;
            this.SheetColor = Colors.Red;
        }

        public IRWorksProperty Clone()
        {
            SheetCutGraphicProperty newProperty = new SheetCutGraphicProperty();
            newProperty.PropertyId = this.PropertyId;
            newProperty.GraphicType = this.GraphicType;
            // FromRgb rebuilds the colour from red, green and blue with alpha 255, so the copy is
            // always opaque.
            newProperty.SheetColor = Color.FromRgb(this.SheetColor.R, this.SheetColor.G, this.SheetColor.B);
            return newProperty;
        }
    }

    public class SheetCutGraphicProperties : TorvaTroProperties<SheetCutGraphicProperty>
    {
    }
}
