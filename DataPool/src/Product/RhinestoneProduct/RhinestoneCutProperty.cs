/*
 * Declares a rhinestone cut property whose only data is a PropertyId, starting at -1; Clone
 * returns a new instance carrying the same ID, and a collection type holds such properties.
 */
using DataPool.Common;

namespace DataPool.Product.RhinestoneProduct
{
    public class RhinestoneCutProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public RhinestoneCutProperty()
        {
            this.PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            RhinestoneCutProperty newProperty = new RhinestoneCutProperty();
            newProperty.PropertyId = this.PropertyId;
            return newProperty;
        }
    }

    public class RhinestoneCutProperties : TorvaTroProperties<RhinestoneCutProperty>
    {
    }
}
