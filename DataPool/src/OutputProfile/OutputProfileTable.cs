/*
 * Declares an empty output profile class, a table record whose only data is an id that Clone
 * copies, and a collection of tables; none has an access modifier, so all three are internal to
 * the assembly.
 */
using DataPool.Common;

namespace DataPool.OutputProfile
{
    class OutputProfile
    {
    }

    class OutputProfileTable : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public OutputProfileTable()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            OutputProfileTable table = new OutputProfileTable();

            table.PropertyId = PropertyId;

            return table;
        }
    }

    class OutputProfileTables : TorvaTroProperties<OutputProfileTable>
    {
    }
}
