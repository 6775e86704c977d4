/*
 * Declares an empty EngraveProfile class, and a table property holding only a PropertyId, which
 * starts at -1 and is carried over by Clone, plus a collection of such tables.
 */
using DataPool.Common;

namespace DataPool.OutputProfile
{
    public class EngraveProfile
    {
    }

    public class EngraveProfileTable : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public EngraveProfileTable()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            EngraveProfileTable property = new EngraveProfileTable();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class EngraveProfileTables : TorvaTroProperties<EngraveProfileTable>
    {

    }
}
