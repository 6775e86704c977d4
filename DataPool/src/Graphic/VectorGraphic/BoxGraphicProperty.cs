/*
 * Defines the settings a box graphic keeps about its content: which graphic it holds, how that
 * content is fitted, and the rotation applied after fitting. It also defines a collection type for
 * these settings. The collection overrides CopyProperties to return a new collection of clones. It
 * overrides MergeProperties to add the entries from another collection that it does not already
 * contain.
 */
using System;
using System.Linq;
using System.Windows;
using DataPool.Graphic.VectorGraphic;
using DataPool.Common;
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// Graphic/VectorGraphic
//
// [ファイルの概略]
// 四角のグラフィックが使うパラメータを「BoxGraphicProperty」クラスとして、
// 一括で集約するクラスを、「BoxGraphicProperties」クラスとして定義する
//*****************************************************************************************

namespace DataPool.Graphic.VectorGraphic
{
    public class BoxGraphicProperty : IRWorksProperty
    {
        public enum FitTypeEnum
        {
            None,
            Uniform,                // AnalogCut拡張版
            UniformToFill,          // 四角文字拡張版
            Fill,                   // 四角文字文字版
        };

        public int PropertyId { set; get; }

        // 親ボックスが持つ内容物のFit方法の種類
        public FitTypeEnum ContentFitType { set; get; }

        // 親ボックスが持つ内容物をフィットさせた後の回転角度
        public double ContentRotateAngle { set; get; }

        // Box内容物となるグラフィックのID
        public int ContentPropertyId { set; get; }

        // Constructor
        public BoxGraphicProperty()
        {
            PropertyId = -1;
            ContentFitType = FitTypeEnum.None;
            ContentRotateAngle = 0.0;
            // A new box starts with no fit (None), no rotation, and -1 for both its own id and the
            // content id.
            ContentPropertyId = -1;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            var rgp = new BoxGraphicProperty();
            rgp.PropertyId = this.PropertyId;
            rgp.ContentFitType = this.ContentFitType;
            rgp.ContentRotateAngle = this.ContentRotateAngle;
            rgp.ContentPropertyId = this.ContentPropertyId;
            return rgp;
        }
    }

    public class BoxGraphicProperties : TorvaTroProperties<BoxGraphicProperty>
    {
        /// <summary>
        /// Each entry is cloned, so editing the returned collection leaves this one's entries
        /// untouched.
        /// </summary>
        public override TorvaTroProperties<BoxGraphicProperty> CopyProperties()
        {
            BoxGraphicProperties properties = new BoxGraphicProperties();

            foreach (BoxGraphicProperty property in this)
            {
                // The as cast cannot yield null here, because BoxGraphicProperty.Clone always
                // returns a BoxGraphicProperty.
                properties.Add(property.Clone() as BoxGraphicProperty);
            }
            return properties;
        }

        /// <summary>
        /// Adds each source entry for which TorvaTroPropertyComparer finds no match here. The
        /// source entry itself is added, not a clone, so both collections then hold the same
        /// object.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<BoxGraphicProperty> source)
        {
            foreach (BoxGraphicProperty property in source)
            {
                // Matches are checked against the collection as it grows, so two source entries
                // the comparer treats as equal are added only once.
                if (!this.Contains(property, new TorvaTroPropertyComparer<BoxGraphicProperty>()))
                {
                    this.Add(property);
                }
            }
        }

    }
}
