/*
 * Defines two product records for impact printing, each with a collection type built on
 * TorvaTroProperties. The layout record holds only its id; the graphic record holds its id and a
 * use type. Both records clone into new instances with the same values.
 */
using DataPool.Common;

//*****************************************************************************************
// ImpactPrintProductProperty.cs
//*****************************************************************************************

namespace DataPool.Product.ImpactPrintProduct
{
    //-------------------------------------
    // 製品用プロパティ ImpactPrintLayout
    //-------------------------------------
    public class ImpactPrintLayoutProperty : IRWorksProperty
    {

        public int PropertyId { set; get; }

        // constructor
        public ImpactPrintLayoutProperty()
        {
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone yields a new layout record with the same id.
            var lp = new ImpactPrintLayoutProperty();
            lp.PropertyId = this.PropertyId;
            return lp;
        }
    }

    /// <summary>
    /// Declared with no members or constructor; TorvaTroProperties provides its behavior.
    /// </summary>
    public class ImpactPrintLayoutProperties : TorvaTroProperties<ImpactPrintLayoutProperty> 
    {
    }

    public class ImpactPrintGraphicProperty : IRWorksProperty
    {
        public int PropertyId {get; set;}

        // グラフィックの用途種別
        public enum GraphicTypeEnum
        {
            None,
            Print,
            Draw
        }
        /// <summary>
        /// The constructor leaves this unset, so a new record has GraphicType None, the enum's
        /// first member.
        /// </summary>
        public GraphicTypeEnum GraphicType { set; get; }

        // constructor
        public ImpactPrintGraphicProperty()
        {
            PropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // The clone keeps both the id and the use type.
            var dgp = new ImpactPrintGraphicProperty();
            dgp.PropertyId = this.PropertyId;
            dgp.GraphicType = this.GraphicType;
            return dgp;
        }
    }

    /// <summary>
    /// Like the layout collection, this is an empty subclass of TorvaTroProperties.
    /// </summary>
    public class ImpactPrintGraphicProperties : TorvaTroProperties<ImpactPrintGraphicProperty>
    {
    }

}
