/*
 * Defines a design record (its name, print direction, design area number and size, and the ids of
 * the layers it contains) plus a collection type. Clone copies the layer id list one element at a
 * time, so a clone can be edited on its own. The collection's copy clones each entry, while its
 * merge replaces the content with the source's entries.
 */
using System;
using System.Collections.Generic;
using DataPool.Common;
using System.Xml.Serialization;

//*****************************************************************************************
// [フォルダ]
// Project
//
// [ファイルの概略]
// デザインが使うパラメータを「DesignProperty」クラスとして、
// 一括で集約するクラスを、「DesignProperties」クラスとして定義する
//*****************************************************************************************

namespace DataPool.Project
{
    //-------------------------------------
    // デザインプロパティ
    //-------------------------------------
    public class DesignProperty : IRWorksProperty
    {
        // プロパティId
        public int PropertyId { set; get; }

        // デザインの名前
        public String Name { set; get; }

        // デザインの印刷方向
        public PrintDirectionEnum PrintDirection { set; get; }

        // デザインエリアの番号
        public int DesignAreaID { set; get; }

        // デザインエリアのサイズ
        public System.Windows.Size DesignAreaSize { set; get; }


        // デザインが含んでいる階層Id
        public List<int> Layers { set; get; }

        // Constructor
        public DesignProperty()
        {
            PropertyId = -1;
            Name = "";
            // Every new record gets its own empty list, so Clone and callers can add ids straight
            // away.
            Layers = new List<int>();
            PrintDirection = PrintDirectionEnum.Vertical;
            // DesignAreaSize is not set here, so it starts as a 0 by 0 Size.
            DesignAreaID = 2;
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            DesignProperty dp = new DesignProperty();
            dp.PropertyId = this.PropertyId;
            dp.Name = this.Name;
            dp.PrintDirection = this.PrintDirection;
            dp.DesignAreaID = this.DesignAreaID;
            // Size is a struct, so this assignment copies the width and height.
            dp.DesignAreaSize = this.DesignAreaSize;
            // Ids are added one by one into the clone's own new list, so adding or removing layers
            // on the clone leaves this record's Layers unchanged.
            foreach (int id in Layers)
            {
                dp.Layers.Add(id);
            }
            return dp;
        }
    }


    public class DesignProperties : TorvaTroProperties<DesignProperty>
    {
        /// <summary>
        /// Returns a DesignProperties that holds one clone per entry, in the same order.
        /// </summary>
        public override TorvaTroProperties<DesignProperty> CopyProperties()
        {
            DesignProperties properties = new DesignProperties();
            
            foreach (DesignProperty property in this)
            {
                properties.Add(property.Clone() as DesignProperty);
            }
            return properties; 
        }

        /// <summary>
        /// Replaces rather than combines: Clear empties this collection, and the source's entries
        /// are then added as the same objects.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<DesignProperty> source)
        {
            Clear();
            source.ForEach((x) => Add(x));
        }
    }
}
