/*
 * Declares the spec record for a UV print device, which holds only its property id, and a
 * collection type for such records.
 */
using DataPool.Common;
using System.Windows;

//*****************************************************************************************
// [フォルダ]
// Device/PrintUvDevice
//
// [ファイルの概略]
// 印刷装置が使うパラメータを「PrintUvDeviceSpec」クラスとして、
// 一括で管理する「PrintUvDeviceSpecs」クラスを定義する
//*****************************************************************************************

namespace DataPool.Device.PrintUvDevice
{
    //-------------------------------------
    // UV印刷装置プロパティ
    //-------------------------------------

    public class PrintUvDeviceSpec : IRWorksProperty
    {
        // プロパティId
        public int PropertyId { set; get; }

        // Constructor
        public PrintUvDeviceSpec()
        {
            // The id starts at -1, the same starting value the other property records use.
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone copies the id, the only state this class has, into a new instance.
            var prp = new PrintUvDeviceSpec();
            prp.PropertyId = this.PropertyId;
            return prp;
        }
    }

    /// <summary>
    /// Relies wholly on TorvaTroProperties; the empty constructor does no setup.
    /// </summary>
    public class PrintUvDeviceSpecs : TorvaTroProperties<PrintUvDeviceSpec>
    {
        //// constructor
        public PrintUvDeviceSpecs()
        {
        }
    }
}
