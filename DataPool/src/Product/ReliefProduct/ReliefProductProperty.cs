/*
 * Declares the layout record for a relief product, which holds only its property id, and the
 * collection type built on TorvaTroProperties.
 */
using DataPool.Common;

//*****************************************************************************************
// ReliefProductProperty.cs
//*****************************************************************************************

namespace DataPool.Product.ReliefProduct
{
    //-------------------------------------
    // 製品用プロパティ ReliefLayout
    //-------------------------------------
    public class ReliefLayoutProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // constructor
        public ReliefLayoutProperty()
        {
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone returns a new record that carries the same id.
            var erp = new ReliefLayoutProperty();
            erp.PropertyId = this.PropertyId;
            return erp;
        }
    }

    /// <summary>
    /// All behavior comes from TorvaTroProperties.
    /// </summary>
    public class ReliefLayoutProperties : TorvaTroProperties<ReliefLayoutProperty> 
    {
        // constructor
        public ReliefLayoutProperties()
        {
        }
    }
}
