/*
 * Declares a media spec that holds only a PropertyId, starting at -1 and copied by Clone, together
 * with a collection type for it.
 */
using DataPool.Common;

namespace DataPool.Media
{
    public class PrintUvMediaSpec : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public PrintUvMediaSpec()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            PrintUvMediaSpec property = new PrintUvMediaSpec();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class PrintUvMediaSpecs : TorvaTroProperties<PrintUvMediaSpec>
    {
    }
}
