/*
 * Declares an empty impact print profile class and a profile table record whose only data is an
 * id, copied by Clone, plus a TorvaTroProperties collection of tables.
 */
using DataPool.Common;

namespace DataPool.OutputProfile
{
    public class ImpactPrintProfile
    {
    }

    public class ImpactPrintProfileTable : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public ImpactPrintProfileTable()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            ImpactPrintProfileTable table = new ImpactPrintProfileTable();

            table.PropertyId = PropertyId;

            return table;
        }
    }

    public class ImpactPrintProfileTables : TorvaTroProperties<ImpactPrintProfileTable>
    {
    }
}
