/*
 * Defines the corner settings of a rectangle graphic, a shape from CornerShapeEnum plus X and Y
 * radii, and a collection type for them. The collection's copy clones every entry. Its merge
 * appends only the source entries not already present.
 */
using System;
using System.Linq;
using System.Windows;
using DataPool.Common;
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// Graphic/VectorGraphic
//
// [ファイルの概略]
// 四角のグラフィックが使うパラメータを「RectangleGraphicProperty」クラスとして、
// 一括で集約するクラスを、「RectangleGraphicProperties」クラスとして定義する
//*****************************************************************************************

namespace DataPool.Graphic.VectorGraphic
{
    public class RectangleGraphicProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }

        // 四角グラフィックが持つ角のシェイプ
        public enum CornerShapeEnum
        {
            Normal,
            Round,
            Chamfer,
            Square
        }

        public CornerShapeEnum CornerShape { set; get; }
        public double CornerRadiusX { set; get; }
        public double CornerRadiusY { set; get; }

        // Constructor
        public RectangleGraphicProperty()
        {
            PropertyId = -1;
            CornerShape = CornerShapeEnum.Normal;
            CornerRadiusX = 0.0;
            CornerRadiusY = 0.0;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            // Clone copies the id, the corner shape and both radii into a new instance.
            var rgp = new RectangleGraphicProperty();
            rgp.PropertyId = this.PropertyId;
            rgp.CornerShape = this.CornerShape;
            rgp.CornerRadiusX = this.CornerRadiusX;
            rgp.CornerRadiusY = this.CornerRadiusY;
            return rgp;
        }
    }

    public class RectangleGraphicProperties : TorvaTroProperties<RectangleGraphicProperty>
    {
        /// <summary>
        /// Returns a RectangleGraphicProperties that holds a clone of each entry, in the same
        /// order.
        /// </summary>
        public override TorvaTroProperties<RectangleGraphicProperty> CopyProperties()
        {
            RectangleGraphicProperties properties = new RectangleGraphicProperties();

            foreach (RectangleGraphicProperty property in this)
            {
                properties.Add(property.Clone() as RectangleGraphicProperty);
            }
            return properties;
        }

        /// <summary>
        /// Entries already present, as judged by TorvaTroPropertyComparer, are kept as they are.
        /// The rest are appended as the same objects the source holds.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<RectangleGraphicProperty> source)
        {
            foreach (RectangleGraphicProperty property in source)
            {
                // This Contains is the LINQ overload that takes an equality comparer; a new
                // comparer is created for each source entry.
                if (!this.Contains(property, new TorvaTroPropertyComparer<RectangleGraphicProperty>()))
                {
                    this.Add(property);
                }
            }
        }

    }
}
