/*
 * Defines the per-graphic engraving settings of a product (its use type, blade id and depth in
 * millimetres) and a collection type for these settings.
 */
using DataPool.Common;

//*****************************************************************************************
// EngraveProductProperty.cs
//*****************************************************************************************

namespace DataPool.Product.EngraveProduct
{
    //-------------------------------------
    // 製品用プロパティ EngraveGraphic
    //-------------------------------------
    public class EngraveGraphicProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // グラフィックの用途種別
        public enum GraphicTypeEnum
        {
            None,
            Engrave,
        }
        /// <summary>
        /// The constructor does not set this, so a new record starts at the enum's first member,
        /// None.
        /// </summary>
        public GraphicTypeEnum GraphicType { set; get; }

        // 彫刻種別で選択なし以外のものを選択した場合に表示される彫刻刃物の選択用
        public int BladeId { set; get; }

        // 彫刻深さを mm 単位で求める
        public double Depth { set; get; }

        // constructor
        public EngraveGraphicProperty()
        {
            PropertyId = -1;
            BladeId = -1;
            Depth = 0.0;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone copies all four values, including GraphicType, into a new instance.
            var egp = new EngraveGraphicProperty();
            egp.PropertyId = this.PropertyId;
            egp.GraphicType = this.GraphicType;
            egp.BladeId = this.BladeId;
            egp.Depth = this.Depth;
            return egp;
        }

    }

    /// <summary>
    /// All collection behavior comes from TorvaTroProperties.
    /// </summary>
    public class EngraveGraphicProperties : TorvaTroProperties<EngraveGraphicProperty> 
    {
        // constructor
        public EngraveGraphicProperties()
        {
        }
    }
}
