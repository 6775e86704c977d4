/*
 * Declares the output record for a print-and-cut product, which holds only its property id, and
 * the collection type that groups such records.
 */
using DataPool.Common;
using DataPool.Renderer;
using DataPool.SurfaceProcessor;
using DataPool.Device.PrintUvDevice;
using DataPool.Device.Common;
using DataPool.Device;
using DataPool.Blade.Common;

//*****************************************************************************************
// PrintAndCutOutputProduct.cs
//*****************************************************************************************

namespace DataPool.Product.PrintAndCutProduct
{
    //----------------------------------
    // 製品用プロパティ PrintAndCutOutput
    //----------------------------------
    public class PrintAndCutOutputProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // constructor
        public PrintAndCutOutputProperty()
        {
            // The id starts at -1 until the record is given one.
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone yields a new record with the same id.
            var paop = new PrintAndCutOutputProperty();
            paop.PropertyId = this.PropertyId;
            return paop;
        }
    }

    /// <summary>
    /// Behavior comes wholly from TorvaTroProperties; the constructor does no setup.
    /// </summary>
    public class PrintAndCutOutputProperties : TorvaTroProperties<PrintAndCutOutputProperty>
    {
        //// constructor
        public PrintAndCutOutputProperties()
        {
        }
    }
}
