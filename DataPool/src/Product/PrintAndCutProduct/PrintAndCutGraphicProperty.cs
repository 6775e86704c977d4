/*
 * Pairs a print-and-cut graphic's type with a PropertyId; new instances get -1 and Print, and
 * Clone copies both fields into a fresh object. A collection type for these properties follows.
 */
using DataPool.Common;

namespace DataPool.Product.PrintAndCutProduct
{
    public class PrintAndCutGraphicProperty : IRWorksProperty
    {
        /// <summary>
        /// None is 0, yet the constructor picks Print, so None only appears through
        /// default(GraphicTypeEnum) or an explicit assignment.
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

        public PrintAndCutGraphicProperty()
        {
            this.PropertyId = -1;
            this.GraphicType = GraphicTypeEnum.Print;
        }

        public IRWorksProperty Clone()
        {
            PrintAndCutGraphicProperty newProperty = new PrintAndCutGraphicProperty();
            newProperty.PropertyId = this.PropertyId;
            newProperty.GraphicType = this.GraphicType;
            return newProperty;
        }
    }

    public class PrintAndCutGraphicProperties : TorvaTroProperties<PrintAndCutGraphicProperty>
    {
    }
}
