/*
 * Creates, looks up, updates, copies and deletes fixed layer properties kept in the shared
 * DataPool, along with the flexible layers each one lists by id. A fixed layer owns its flexible
 * layers. Create gives each new fixed layer one new flexible layer, Copy duplicates them, and
 * Delete removes them before the owner. Get reaches fixed layers through a design property's
 * Layers list. OutputType maps an id to the output type of the object manager root node that holds
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataPool;
using DataPool.Common;
using DataPool.Project;
using GalvaVan.Common;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Queries
{
    /// <summary>
    /// 固定レイアウトクエリクラス
    /// </summary>
    public class FixedLayer
    {
        /// <summary>
        /// 出力タイプリストを指定すると、対応する固定レイアウトを作成する
        /// </summary>
        public static List<int> Create(List<int> outputypes)
        {
            // Ids of the new fixed layers are returned in the same order as the output types
            // given; an empty input list yields an empty list.
            List<int> ids = new List<int>();
            foreach (var type in outputypes)
            {
                FixedLayerProperty item = DataPool.DataPool.Instance.FixedLayerProperties.AddProperty(-1);
                // The new flexible layer is created with this fixed layer's id, and the number
                // passed is one more than the list's current count.
                item.FlexibleLayers.Add(FlexibleLayer.Create(item.PropertyId, item.FlexibleLayers.Count + 1).PropertyId);
                // The display name is the string table entry whose key is the output type written
                // as text (type 3 looks up key "3"); First throws when no entry has that key.
                item.Name = new StringTableHolder("FixedLayerName").Where(x => x.Key == "" + type).First().Value;
                item.OutputType = type;
                ids.Add(item.PropertyId);
            }
            return ids;
        }

        /// <summary>
        /// idを指定すると、対象の固定レイアウト情報を得られる
        /// </summary>
        public static IEnumerable<FixedLayerProperty> Get(int property_id)
        {
            // Joins the design property with the given id to the fixed layer properties whose ids
            // appear in its Layers list.
            var result =
                from d in DataPool.DataPool.Instance.DesignProperties
                where d.PropertyId == property_id
                from li in d.Layers
                from x in
                    from y in DataPool.DataPool.Instance.FixedLayerProperties
                    where y.PropertyId == li
                    select y
                select x;
            // Callers get null, not an empty sequence, when the design is missing or none of its
            // layers match. Otherwise the query is deferred and runs again on each enumeration.
            if (result.Count() == 0) return null;
            return result;
        }

        /// <summary>
        /// 固定レイアウト情報の書き込みを行う
        /// </summary>
        public static void Commit(
            int propertyid,
            bool islocked, bool isvisible,
            IEnumerable<int> flexibleLayers)
        {
            var result = (
                from d in DataPool.DataPool.Instance.FixedLayerProperties
                where d.PropertyId == propertyid
                select d);
            // An unknown id is ignored silently.
            if (result.Count() == 0) return;
            var fixedlayer = result.First();
            fixedlayer.IsVisible = isvisible;
            fixedlayer.IsLocked = islocked;
            fixedlayer.FlexibleLayers = null;
            // The caller's sequence is copied into a new list, so later changes to it do not reach
            // the stored property.
            fixedlayer.FlexibleLayers = new List<int>(flexibleLayers);
        }

        /// <summary>
        /// 指定したidの固定レイアウトに合致する出力タイプを見つける
        /// </summary>
        public static int OutputType(int id)
        {
            // Only the top-level nodes are walked; the first one whose FindChild reports the id
            // decides the result.
            foreach (var rootNode in MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Items)
            {
                if (rootNode.FindChild(id))
                {
                    // The root node's ID is used as a fixed layer property id for the lookup.
                    return DataPool.DataPool.Instance.FixedLayerProperties.FindProperty(rootNode.ID).OutputType;
                }
            }
            // -1 means no root node contains the id.
            return -1;
        }
        
        /// <summary>
        /// 指定の固定レイアウトをコピーしてレイアウトを追加する
        /// </summary>
        public static int Copy(int sourceid)
        {
            var newfle = DataPool.DataPool.Instance.FixedLayerProperties.CopyProperty(sourceid, -1);
            
            // Maps each flexible layer id in the copied list to the id of its own new copy; a
            // repeated id in the list would make Add throw.
            Dictionary<int, int> flexible_table = new Dictionary<int, int>();

            foreach (var flexible_id in newfle.FlexibleLayers)
            {
                flexible_table.Add(flexible_id, FlexibleLayer.Copy(flexible_id));
            }

            // The list is rewritten through the table so the new fixed layer lists only the copied
            // flexible layers.
            newfle.FlexibleLayers = SwapUtility.List<int>(newfle.FlexibleLayers, flexible_table);

            return newfle.PropertyId;
        }

        /// <summary>
        /// 固定レイアウトを削除する
        /// </summary>
        public static void Delete(int id)
        {
            // Each id in the FlexibleLayers list is passed to FlexibleLayer.Delete before the
            // fixed layer itself is removed.
            QueriesInnerUtility.Delete<FixedLayerProperty, FixedLayerProperties, FlexibleLayer>(id, "FlexibleLayers", DataPool.DataPool.Instance.FixedLayerProperties);
        }

    }
}
