/*
 * Defines a print-then-cut output record whose only data is an id, copied into a separate new
 * instance by Clone, and a TorvaTroProperties collection type for such records.
 */
using DataPool.Common;

namespace DataPool.Product.PrintThenCutProduct
{
    public class PrintThenCutOutputProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public PrintThenCutOutputProperty()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            PrintThenCutOutputProperty property = new PrintThenCutOutputProperty();

            property.PropertyId = PropertyId;

            return property;
        }
    }

    public class PrintThenCutOutputProperties : TorvaTroProperties<PrintThenCutOutputProperty>
    {
    }
}
