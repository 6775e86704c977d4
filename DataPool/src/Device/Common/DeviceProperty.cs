/*
 * Describes one connected device by nickname, port name, device spec id and a default-device flag,
 * and groups such entries in a TorvaTroProperties collection. Each entry carries its own property
 * id. Clone gives an independent copy, so edits to the copy leave the stored entry unchanged.
 */
using System;
using DataPool.Common;
using DataPool.Device.PrintUvDevice;

//*****************************************************************************************
// [フォルダ]
// Device/Common
//
// [ファイルの概略]
// デバイスが使うパラメータから、
// DeviceSpecIdとなるもを除いて「DeviceProperty」クラスとして、
// それら一括で管理する「DeviceProperties」クラスを定義する
//*****************************************************************************************

namespace DataPool.Device.Common
{
    //-------------------------------------
    // デバイスプロパティ
    //-------------------------------------

    public class DeviceProperty : IRWorksProperty
    {
        // プロパティId
        public int PropertyId { set; get; }

        // 装置のニックネーム
        public String Nickname { set; get; }

        // 装置を接続しているポート名
        public String PortName { set; get; }

        // 切断装置仕様Id
        public int DeviceSpecId { set; get; }

        // デフォルトの装置かどうか
        public bool IsDefaultDevice { set; get; }

        // Constructor
        public DeviceProperty()
        {
            // Both ids start at -1, and both strings start empty rather than null.
            PropertyId = -1;
            Nickname = "";
            PortName = "";
            DeviceSpecId = -1;
            IsDefaultDevice = false;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone copies all five values. The two strings are shared with the source, which is
            // harmless because .NET strings cannot change.
            var dp = new DeviceProperty();
            dp.PropertyId = this.PropertyId;
            dp.Nickname = this.Nickname;
            dp.PortName = this.PortName;
            dp.DeviceSpecId = this.DeviceSpecId;
            dp.IsDefaultDevice = this.IsDefaultDevice;
            return dp;
        }
    }

    /// <summary>
    /// No members of its own; everything comes from TorvaTroProperties.
    /// </summary>
    public class DeviceProperties : TorvaTroProperties<DeviceProperty>
    {
        //// constructor
        public DeviceProperties()
        {
        }
    }
}
