/*
 * Declares an InkjetPrintProfile class with no members and a profile-table record that holds only
 * a property id. It also declares a collection type for the tables, built on TorvaTroProperties.
 */
using DataPool.Common;
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// OutputProfile
//
// [ファイルの概略]
// プリントが使うパラメータを「InkjetPrintProfile」クラスとして、
// 一括で集約するクラスを、「InkjetPrintProfileTables」クラスとして定義する
//*****************************************************************************************

namespace DataPool.OutputProfile
{
    public class InkjetPrintProfile
    {
    }

    public class InkjetPrintProfileTable : IRWorksProperty
    {
        // プロパティId
        public int PropertyId { set; get; }

        // Constructor
        public InkjetPrintProfileTable()
        {
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone gives a new table with the same id.
            var ipp = new InkjetPrintProfileTable();
            ipp.PropertyId = this.PropertyId;
            return ipp;
        }
    }


    /// <summary>
    /// The type has no body; TorvaTroProperties supplies its behavior, and the compiler adds the
    /// parameterless constructor.
    /// </summary>
    public class InkjetPrintProfileTables : TorvaTroProperties<InkjetPrintProfileTable>
    {
    }
}
