/*
 * Declares the layout record for a print-then-cut product, which holds only its property id, and
 * the TorvaTroProperties collection for such records.
 */
using DataPool.Common;

//*****************************************************************************************
// PrintThenCutProduct/PrintThenCutProductProperty.cs
//*****************************************************************************************

namespace DataPool.Product.PrintThenCutProduct
{
    //-------------------------------------
    // 製品用プロパティ PrintThenCutLayout
    //-------------------------------------
    public class PrintThenCutLayoutProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // constructor
        public PrintThenCutLayoutProperty()
        {
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone returns a separate record with the same id.
            var plp = new PrintThenCutLayoutProperty();
            plp.PropertyId = this.PropertyId;
            return plp;
        }
    }

    /// <summary>
    /// No members of its own; the empty constructor does no setup.
    /// </summary>
    public class PrintThenCutLayoutProperties : TorvaTroProperties<PrintThenCutLayoutProperty> 
    {
        // constructor
        public PrintThenCutLayoutProperties()
        {
        }
    }
}
