/*
 * Pairs a print-then-cut graphic's type with a PropertyId; new instances get -1 and Print, and
 * Clone copies both fields into a new object. A collection type for these properties follows.
 */
using DataPool.Common;

namespace DataPool.Product.PrintThenCutProduct
{
    public class PrintThenCutGraphicProperty : IRWorksProperty
    {
        /// <summary>
        /// Same names and numbers as the print-and-cut enum, but a separate type, so converting
        /// between the two needs a cast.
        /// </summary>
        public enum GraphicTypeEnum
        { 
            None = 0,
            Print = 1,
            Cut = 2,
            Perforated = 3
        }

        public int PropertyId { get; set; }

        public GraphicTypeEnum GraphicType { get; set; }

        public PrintThenCutGraphicProperty()
        {
            this.PropertyId = -1;
            this.GraphicType = GraphicTypeEnum.Print;
        }

        public IRWorksProperty Clone()
        {
            PrintThenCutGraphicProperty newProperty = new PrintThenCutGraphicProperty();
            newProperty.PropertyId = this.PropertyId;
            newProperty.GraphicType = this.GraphicType;
            return newProperty;
        }
    }

    public class PrintThenCutGraphicProperties : TorvaTroProperties<PrintThenCutGraphicProperty>
    {
    }
}
