/*
 * Defines a property holding nothing but a PropertyId, set to -1 on construction and copied by
 * Clone, plus a collection of such properties.
 */
using DataPool.Common;

namespace DataPool.Content
{
    public class ContentEntity : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public ContentEntity()
        {
            this.PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            ContentEntity property = new ContentEntity();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class ContentEntities : TorvaTroProperties<ContentEntity>
    {

    }
}
