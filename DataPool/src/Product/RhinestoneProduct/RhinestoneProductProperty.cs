/*
 * Declares the layout record for a rhinestone product, which holds only its property id, and the
 * TorvaTroProperties collection that groups such records.
 */
using DataPool.Common;

//*****************************************************************************************
// RhinestoneProductProperty.cs
//*****************************************************************************************

namespace DataPool.Product.RhinestoneProduct
{
    //-------------------------------------
    // 製品用プロパティ RhinestoneLayout
    //-------------------------------------
    public class RhinestoneLayoutProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // constructor
        public RhinestoneLayoutProperty()
        {
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone makes a new record with the same id and no link to this one.
            var rp = new RhinestoneLayoutProperty();
            rp.PropertyId = this.PropertyId;
            return rp;
        }
    }

    /// <summary>
    /// No members of its own; the empty constructor does no setup.
    /// </summary>
    public class RhinestoneLayoutProperties : TorvaTroProperties<RhinestoneLayoutProperty> 
    {
        // constructor
        public RhinestoneLayoutProperties()
        {
        }
    }
}
