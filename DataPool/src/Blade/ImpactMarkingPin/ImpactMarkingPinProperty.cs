/*
 * Defines the parameter record for an impact-marking pin blade, which holds an id and a tip
 * diameter, and a collection type for these records built on TorvaTroProperties.
 */
using DataPool.Common;
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// Blade/ImpactMarkingPin
//
// [ファイルの概略]
// トムソン彫りをする刃物が使うパラメータを「ImpactMarkingPinSpec」クラスとして、
// 刃物プロパティ群を一括で集約管理する「ImpactMarkingPinSpecs」クラスを定義する
//*****************************************************************************************

namespace DataPool.Blade.ImpactMarkingPin
{
    public class ImpactMarkingPinSpec : IRWorksProperty
    {
        public int PropertyId { set; get; }
        public double TipDiameter { set; get; }

        // Constructor
        public ImpactMarkingPinSpec()
        {
            PropertyId = -1;
            // A new record starts with a tip diameter of 0.1 until a stored value replaces it.
            TipDiameter = 0.1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone copies both values into a new record, so edits to the copy do not reach the
            // stored one.
            var pin = new ImpactMarkingPinSpec();
            pin.PropertyId = this.PropertyId;
            pin.TipDiameter = this.TipDiameter;
            return pin;
        }
    }

    /// <summary>
    /// The type has no members of its own; all collection behavior comes from TorvaTroProperties.
    /// </summary>
    public class ImpactMarkingPinSpecs : TorvaTroProperties<ImpactMarkingPinSpec>
    {
        //// constructor
        public ImpactMarkingPinSpecs()
        {
        }
    }
}
