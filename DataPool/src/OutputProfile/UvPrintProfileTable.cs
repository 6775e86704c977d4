/*
 * Declares an empty UV print profile class and a table record whose only data is an id, copied
 * into a new instance by Clone, plus a TorvaTroProperties collection of tables.
 */
using DataPool.Common;

namespace DataPool.OutputProfile
{
    public class UvPrintProfile
    {
    }

    public class UvPrintProfileTable : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public UvPrintProfileTable()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            UvPrintProfileTable table = new UvPrintProfileTable();

            table.PropertyId = PropertyId;

            return table;
        }
    }

    public class UvPrintProfileTables : TorvaTroProperties<UvPrintProfileTable>
    {
    }
}
