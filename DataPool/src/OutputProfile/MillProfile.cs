/*
 * Declares an empty MillProfile class, and a table property holding only a PropertyId that starts
 * at -1 and is copied by Clone, plus a collection of such tables.
 */
using DataPool.Common;

namespace DataPool.OutputProfile
{
    public class MillProfile
    {
    }

    public class MillProfileTable : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public MillProfileTable()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            MillProfileTable property = new MillProfileTable();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class MillProfileTables : TorvaTroProperties<MillProfileTable>
    {

    }
}
