/*
 * Defines the property record for a surface processing step, which holds only its id, and the
 * collection type that groups such records.
 */
using DataPool.Common;
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// SurfaceProcessor
//
// [ファイルの概略]
// 表面加工工程が使うパラメータを「SurfaceProcessorProperty」クラスとして、
// 一括で集約するクラスを、「SurfaceProcessorProperties」クラスとして定義する
//*****************************************************************************************

namespace DataPool.SurfaceProcessor
{
    public class SurfaceProcessorProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // constructor
        public SurfaceProcessorProperty()
        {
            // The id starts at -1, like the other property records.
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone makes a new record with the same id.
            var spp = new SurfaceProcessorProperty();
            spp.PropertyId = this.PropertyId;
            return spp;
        }
    }

    /// <summary>
    /// Adds nothing to TorvaTroProperties; the constructor is empty.
    /// </summary>
    public class SurfaceProcessorProperties : TorvaTroProperties<SurfaceProcessorProperty>
    {
        // constructor
        public SurfaceProcessorProperties()
        {
        }
    }
}
