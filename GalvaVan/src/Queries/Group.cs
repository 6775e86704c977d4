/*
 * Looks up, fills in, copies and deletes group-property records held in the DataPool singleton's
 * GroupProperties collection. Get and Commit find records by PropertyId. Commit writes an
 * XElement's values into a record, then replaces its graphic id list and its bounds, taking one
 * Rect from each "Bound" descendant. Copy duplicates a record, then duplicates every graphic it
 * holds using a copy function chosen by each graphic's GraphicTypeName, and points the new record
 * at the new graphic ids. Delete hands the record and its "Graphics" member to a shared delete
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using DataPool;
using DataPool.Common;
using DataPool.Project;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Queries
{
    public class Group
    {
        /// <summary>
        /// プロパティIDを元に欲しいデータの取り出し
        /// </summary>
        /// <param name="property_ids"></param>
        /// <returns></returns>
        public static IEnumerable<GroupProperty> Get(IEnumerable<int> property_ids)
        {
            // The query is deferred: Count() below enumerates it once, and the caller's iteration
            // runs the join again. Results follow the order of property_ids, and a duplicated id
            // yields its record twice.
            var query = from property_id in property_ids
                            from group_property in DataPool.DataPool.Instance.GroupProperties
                            where group_property.PropertyId == property_id
                            select group_property;
            // No match gives null, not an empty sequence, so callers must null-check before
            // iterating.
            if (query.Count() == 0)
            {
                return null;
            }
            return query;
        }

        /// <summary>
        /// プロパティに必要な情報の登録
        /// </summary>
        /// <param name="propertyid"></param>
        /// <param name="graphics"></param>
        /// <param name="x"></param>
        public static void Commit(int propertyid, string name, bool islocked, bool isvisible,
                                    IEnumerable<int> graphics, XElement x)
        {
            // A missing PropertyId makes Commit return without changing anything; with several
            // matches only the first is updated.
            var query = from temp in DataPool.DataPool.Instance.GroupProperties
                        where temp.PropertyId == propertyid
                        select temp;
            if (query.Count() == 0)
            {
                return;
            }
            var property = query.First();

            //Groupの保存処理(X情報をグループプロパティに登録)
            XElementReplaceUtility.ConvertFrom(x, property);
            property.Graphics = new List<int>(graphics);

            // Bounds is replaced as a whole by every "Bound" element at any depth under x, in
            // document order; no Bound elements gives an empty list.
            var nodes = x.Descendants("Bound");
            var rects = new List<Rect>();
            foreach (XElement node in nodes)
            {
                var rect = XElementUtility.ConvertToRect(node);
                rects.Add(rect);
            }
            property.Bounds = rects;
        }

        /// <summary>
        /// グループ内情報の複製
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int Copy(int id)
        {
            // The new record starts with the original's graphic ids; the loop below maps each old
            // id to the id of its fresh copy.
            var copied = DataPool.DataPool.Instance.GroupProperties.CopyProperty(id, -1);
            var dict = new Dictionary<int, int>();
            foreach (var graphicId in copied.Graphics)
            {
                var graphicType = DataPool.DataPool.Instance.GraphicProperties.FindProperty(graphicId).GraphicTypeName;
                // Dictionary.Add throws if the same graphic id appears twice in Graphics.
                dict.Add(graphicId, Dictionary.CopyGraphicDictionary.Instance[graphicType](graphicId));
            }

            // The old id list and the old-to-new map are passed to SwapUtility.List, and its
            // result becomes the copy's graphic list.
            copied.Graphics = SwapUtility.List(copied.Graphics, dict);
            return copied.PropertyId;
        }

        /// <summary>
        /// グループ内情報の削除
        /// Groupの削除は基本的にGrahicに関しても同時に行われ、描画から消えるのも一緒になる
        /// </summary>
        /// <param name="id"></param>
        public static void Delete(int id)
        {
            QueriesInnerUtility.Delete<GroupProperty, GroupProperties, Graphic>(id,
                "Graphics", DataPool.DataPool.Instance.GroupProperties);
        }
    }
}
