/*
 * Defines the shape settings of a star graphic (a convex vertex count, a concave depth stored as a
 * Point, and a twist angle) and a collection type for them. The collection copies by cloning every
 * entry and merges by adding only missing entries.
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
// 星形のグラフィックが使うパラメータを「StarGraphicProperty」クラスとして、
// 一括で集約するクラスを、「StarGraphicProperties」クラスとして定義する
//*****************************************************************************************

namespace DataPool.Graphic.VectorGraphic
{
    public class StarGraphicProperty : IRWorksProperty
    {
        public int PropertyId { set; get; }
        public int ConvexVertexCount { set; get; }
        public Point ConcaveDepth { set; get; }
        public double TwistAngle { set; get; }

        // Constructor
        public StarGraphicProperty()
        {
            PropertyId = -1;
            // A new star has 5 convex vertices, a depth of 0.5 on both axes and no twist.
            ConvexVertexCount = 5;
            ConcaveDepth = new Point(0.5, 0.5);
            TwistAngle = 0.0;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            var rgp = new StarGraphicProperty();
            rgp.PropertyId = this.PropertyId;
            rgp.ConvexVertexCount = this.ConvexVertexCount;
            // Point is a struct, so this assignment copies X and Y, and the clone does not share
            // its depth with the source.
            rgp.ConcaveDepth = this.ConcaveDepth;
            rgp.TwistAngle = this.TwistAngle;
            return rgp;
        }
    }

    public class StarGraphicProperties : TorvaTroProperties<StarGraphicProperty>
    {
        /// <summary>
        /// Builds a StarGraphicProperties that holds one clone per entry.
        /// </summary>
        public override TorvaTroProperties<StarGraphicProperty> CopyProperties()
        {
            StarGraphicProperties properties = new StarGraphicProperties();

            foreach (StarGraphicProperty property in this)
            {
                properties.Add(property.Clone() as StarGraphicProperty);
            }
            return properties;
        }

        /// <summary>
        /// Appends each source entry the comparer finds no match for. Because the same object is
        /// shared, a later edit to such an entry also shows in the source collection.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<StarGraphicProperty> source)
        {
            foreach (StarGraphicProperty property in source)
            {
                if (!this.Contains(property, new TorvaTroPropertyComparer<StarGraphicProperty>()))
                {
                    this.Add(property);
                }
            }
        }

    }
}
