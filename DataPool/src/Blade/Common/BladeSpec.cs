/*
 * Holds the settings of one blade: an id, a name, a blade kind, a capability bit set and a life
 * duration. Clone copies them into a new object typed as IRWorksProperty. Each Can... method tests
 * one single-bit mask against Capability. For example, a blade with Capability 5 (1 + 4) can
 * sheet-cut and engrave but cannot impact-print or mill. BladeSpecs is the collection type for
 * BladeSpec, built on TorvaTroProperties.
 */
using System;
using System.Collections.Specialized;
using DataPool.Common;
using DataPool.Blade.ImpactMarkingPin;

//*****************************************************************************************
// [フォルダ]
// Blade/Common
//
// [ファイルの概略]
// 刃物が使うパラメータから、
// 一括管理する「BladeSpecs」クラスから除いたものを
// 刃物が使う個々のパラメータを一括で集約するクラス「BladeSpec」として定義する
//*****************************************************************************************

namespace DataPool.Blade.Common
{
    //-------------------------------------
    // 刃物プロパティ
    //-------------------------------------
    public class BladeSpec : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // 刃物の名前
        public String Name { set; get; }

        // 刃物の種類 1:カットブレード  2:インパクトマーキング  3:レーザー  4:ボールエンドミル
        public int BladeId { set; get; }

        // 刃物の加工能力
        static public int BmBcSheetCut = 1;
        static public int BmBcImpactPrint = 2;
        static public int BmBcEngrave = 4;
        static public int BmBcMill = 8;
        /// <summary>
        /// BitVector32's int indexer is true only when every bit of the mask is set, so each mask
        /// field must stay a distinct single power of two for the four Can... tests to stay
        /// independent.
        /// </summary>
        public BitVector32 Capability { set; get; }
        public bool CanSheetCut()
        {
            return Capability[BmBcSheetCut];
        }
        public bool CanImpactPrint()
        {
            return Capability[BmBcImpactPrint];
        }
        public bool CanEngrave()
        {
            return Capability[BmBcEngrave];
        }
        public bool CanMill()
        {
            return Capability[BmBcMill];
        }

        public int LifeDuration { set; get; }

        // Constructor
        public BladeSpec()
        {
            // A new spec starts with PropertyId -1, an empty name, blade kind 0 (none of the
            // listed kinds) and no capability bits set.
            PropertyId = -1;
            Name = "";
            BladeId = 0;
            Capability = new BitVector32(0);
            LifeDuration = 1000;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            var bp = new BladeSpec();
            bp.PropertyId = this.PropertyId;
            bp.Name = this.Name;
            bp.BladeId = this.BladeId;
            // BitVector32 is a value type, so the clone's capability bits belong to the clone
            // alone, and changing one spec's bits leaves the other spec unchanged.
            bp.Capability = new BitVector32(Capability);
            bp.LifeDuration = this.LifeDuration;
            return bp;
        }
    }

    public class BladeSpecs : TorvaTroProperties<BladeSpec>
    {
        //// constructor
        public BladeSpecs()
        {
        }
    }
}
