/*
 * Defines the spec record for media used by both processing and printing, which holds just its
 * property id, and the collection that groups these records through TorvaTroProperties.
 */
using DataPool.Common;

//*****************************************************************************************
// [フォルダ]
// Media
//
// [ファイルの概略]
// 加工と印刷両方が使うパラメータを「PrintEngraveMediaSpec」クラスとして、
// 一括で集約するクラスを、「PrintEngraveMediaSpecs」クラスとして定義する
//*****************************************************************************************

namespace DataPool.Media
{
    // 加工と印刷両方
    public class PrintEngraveMediaSpec : IRWorksProperty
    {
        // プロパティId
        public int PropertyId { set; get; }

        // Constructor
        public PrintEngraveMediaSpec()
        {
            // The id starts at -1, like the other records in this project.
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // The copy has the same id but is a separate object, so changing it leaves the source
            // entry alone.
            PrintEngraveMediaSpec prop = new PrintEngraveMediaSpec();
            prop.PropertyId = this.PropertyId;

            return prop;
        }

    }

    // 加工と印刷両方
    public class PrintEngraveMediaSpecs : TorvaTroProperties<PrintEngraveMediaSpec>
    {
        //// constructor
        public PrintEngraveMediaSpecs()
        {
        }
    }
}
