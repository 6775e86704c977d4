/*
 * Declares an engrave output property whose only data is a PropertyId, starting at -1; Clone
 * returns a new instance with the same ID, and a collection type holds such properties.
 */
using DataPool.Common;

namespace DataPool.Product.EngraveProduct
{
    public class EngraveOutputProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public EngraveOutputProperty()
        {
            this.PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            EngraveOutputProperty newProperty = new EngraveOutputProperty();
            newProperty.PropertyId = this.PropertyId;
            return newProperty;
        }
    }

    public class EngraveOutputProperties : TorvaTroProperties<EngraveOutputProperty>
    {
    }
}
