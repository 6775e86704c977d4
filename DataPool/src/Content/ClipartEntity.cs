/*
 * Defines a property that carries only a PropertyId, which starts at -1 and is carried over by
 * Clone, plus a collection type for it.
 */
using DataPool.Common;

namespace DataPool.Content
{
    public class ClipartEntity : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public ClipartEntity()
        {
            this.PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            ClipartEntity property = new ClipartEntity();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class ClipartEntities : TorvaTroProperties<ClipartEntity>
    {
    }
}
