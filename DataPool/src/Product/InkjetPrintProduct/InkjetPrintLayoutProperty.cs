/*
 * Defines an inkjet print layout record whose only data is an id, copied into a new instance by
 * Clone, and a TorvaTroProperties collection type for such records.
 */
using DataPool.Common;

namespace DataPool.Product.InkjetPrintProduct
{
    public class InkjetPrintLayoutProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public InkjetPrintLayoutProperty()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            InkjetPrintLayoutProperty property = new InkjetPrintLayoutProperty();

            property.PropertyId = PropertyId;

            return property;

        }
    }

    public class InkjetPrintLayoutProperties : TorvaTroProperties<InkjetPrintLayoutProperty>
    {
    }
}
