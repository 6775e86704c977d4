/*
 * Defines the records a project is made of, with their collections. The project record holds a
 * name, last save time, thumbnail key, editing and output-done flags, one design id and a list of
 * product ids. The fixed-layer record holds a name, lock and visibility flags, an output type and
 * links to flexible layer ids. Each record's Clone copies its id list into a new list, and each
 * collection's CopyProperties returns clones of every entry. MergeProperties clears the collection
 * and takes the source's entries as they are.
 */
using System;
using System.Collections.Generic;
using DataPool.Common;
using System.Xml.Serialization;
using System.Windows;


//*****************************************************************************************
// [フォルダ]
// Project
//
// [ファイルの概略]
// プロジェクトが使うパラメータを「ProjectProperty」クラスとして、
// 一括で集約するクラスを、「ProjectProperties」クラスとして定義する
//*****************************************************************************************

//-------------------------------------
// プロジェクトプロパティ
//-------------------------------------
namespace DataPool.Project
{
    public class ProjectProperty : IRWorksProperty
    {
        // プロパティId
        public int PropertyId { set; get; }

        // プロジェクトの名前
        public string Name { set; get; }

        // プロジェクトの最終保存日
        public DateTime RefixDate { set; get; }

        // サムネイルを一意に識別する文字列
        public string ThumbnailId { set; get; }

        // 編集中かどうかのフラグ
        public bool IsEditing { set; get; }

        // 出力完了しているかどうかのフラグ
        // 出力完了状態なら、編集できない
        public bool IsOutputDone { set; get; }

        // プロジェクトが含んでいるデザインId
        public int Design { set; get; }

        // プロジェクトが含んでいる製品Id
        public List<int> Products { set; get; }

        // Constructor
        public ProjectProperty()
        {
            PropertyId = -1;
            Name = "";
            ThumbnailId = "";
            // new DateTime() is DateTime.MinValue, which a project keeps until a save time is
            // assigned.
            RefixDate = new DateTime();
            IsEditing = false;
            IsOutputDone = false;
            // Design holds a single design id, unlike Products, which can hold many; both start
            // empty, with -1 and an empty list.
            Design = -1;
            Products = new List<int>();
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            ProjectProperty pp = new ProjectProperty();
            pp.PropertyId = this.PropertyId;
            pp.Name = this.Name;
            pp.ThumbnailId = this.ThumbnailId;
            // DateTime is a value type, so the clone gets its own copy of the save time.
            pp.RefixDate = this.RefixDate;
            pp.IsEditing = this.IsEditing;
            pp.IsOutputDone = this.IsOutputDone;
            pp.Design = this.Design;

            // Products gets a new list filled with the same ids, so the clone's list can change
            // without touching this one.
            foreach (int id in Products)
            {
                pp.Products.Add(id);
            }
            return pp;
        }
    }

    public class ProjectProperties : TorvaTroProperties<ProjectProperty>
    {
        /// <summary>
        /// Returns a ProjectProperties of clones in the original order.
        /// </summary>
        public override TorvaTroProperties<ProjectProperty> CopyProperties()
        {
            ProjectProperties properties = new ProjectProperties();

            foreach (ProjectProperty property in this)
            {
                properties.Add(property.Clone() as ProjectProperty);
            }
            return properties;
        }

        /// <summary>
        /// After this call the collection holds exactly the source's entries, as the same objects
        /// rather than copies. Anything it held before is dropped.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<ProjectProperty> source)
        {
            Clear();
            source.ForEach((x) => Add(x));
        }
    }

    /// <summary>
    /// Visibility here is a plain stored flag, unlike GraphicProperty, where it is read from
    /// Opacity.
    /// </summary>
    public class FixedLayerProperty : IRWorksProperty, IConcreteObjectList, IVisible, IName
    {
        // プロパティId
        public int PropertyId { set; get; }

        // 名前
        public string Name { set; get; }

        // ロック状態
        public bool IsLocked { set; get; }

        // 表示・非表示状態
        public bool IsVisible { set; get; }

        public int OutputType { set; get; }

        // 属しているフレキシブルレイヤとのリンクのリスト
        public List<int> FlexibleLayers { set; get; }

        // Constructor
        public FixedLayerProperty()
        {
            PropertyId = -1;
            Name = "";
            IsLocked = false;
            IsVisible = true;
            OutputType = 0;
            FlexibleLayers = new List<int>();
        }

        //--------------------------------------
        // IRWorksProperty members
        //--------------------------------------
        public IRWorksProperty Clone()
        {
            FixedLayerProperty flp = new FixedLayerProperty();
            flp.PropertyId = this.PropertyId;
            flp.Name = this.Name;
            flp.IsLocked = this.IsLocked;
            flp.IsVisible = this.IsVisible;
            flp.OutputType = this.OutputType;
            // ディープコピー
            foreach (int id in FlexibleLayers)
            {
                flp.FlexibleLayers.Add(id);
            }
            return flp;
        }

        //--------------------------------------
        // IConcreteObjectList members
        //--------------------------------------
        public List<int> GetConcreteObjectList()
        {
            // Returns the live list, not a copy, so a caller that adds ids changes this layer's
            // links directly.
            return this.FlexibleLayers;
        }

        public void SetConcreteObjectList(List<int> list)
        {
            // Stores the caller's list itself, so later changes the caller makes to it show up
            // here. Clone iterates this list, so it must not be null when Clone runs.
            FlexibleLayers = list;
        }
    }

    public class FixedLayerProperties : TorvaTroProperties<FixedLayerProperty>
    {
        /// <summary>
        /// Cloning each layer also gives each copy its own FlexibleLayers list.
        /// </summary>
        public override TorvaTroProperties<FixedLayerProperty> CopyProperties()
        {
            FixedLayerProperties properties = new FixedLayerProperties();

            foreach (FixedLayerProperty property in this)
            {
                properties.Add(property.Clone() as FixedLayerProperty);
            }
            return properties;
        }

        /// <summary>
        /// Same replacing merge as the other collections in this file: Clear, then add the source's
        /// entries unchanged.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<FixedLayerProperty> source)
        {
            Clear();
            source.ForEach((x) => Add(x));
        }
    }
}
