/*
 * Declares a sheet-cut layout property whose only data is a PropertyId, starting at -1; Clone
 * returns a new instance with the same ID, and a collection type holds such properties.
 */
using DataPool.Common;

namespace DataPool.Product.SheetCutProduct
{
    public class SheetCutLayoutProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public SheetCutLayoutProperty()
        {
            this.PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            SheetCutLayoutProperty newProperty = new SheetCutLayoutProperty();
            newProperty.PropertyId = this.PropertyId;
            return newProperty;
        }
    }

    public class SheetCutLayoutProperties : TorvaTroProperties<SheetCutLayoutProperty>
    {
    }
}
