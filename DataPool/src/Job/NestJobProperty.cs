/*
 * Declares the property record for a nesting job, which holds only its property id, and the
 * collection type that groups such records.
 */
using System.Xml.Serialization;
using DataPool.Common;

//*****************************************************************************************
// [フォルダ]
// Job
//
// [ファイルの概略]
// ネストが使うパラメータを「NestJobProperty」クラスとして、
// 一括で集約するクラスを、「NestJobProperties」クラスとして定義する
//*****************************************************************************************

namespace DataPool.Job
{
    public class NestJobProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // constructor
        public NestJobProperty()
        {
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone returns a new record that carries the same id.
            var np = new NestJobProperty();
            np.PropertyId = this.PropertyId;
            return np;
        }
    }

    /// <summary>
    /// No members of its own; all behavior comes from TorvaTroProperties.
    /// </summary>
    public class NestJobProperties : TorvaTroProperties<NestJobProperty>
    {
        //// constructor
        public NestJobProperties()
        {
        }
    }
}
