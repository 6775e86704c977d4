/*
 * Static queries over the flexible-layer properties in the shared DataPool store: create one with
 * a fresh id and a numbered localized name, look up by id, overwrite fields in place, deep-copy
 * with copied groups, and delete. Copy calls Group.Copy for each member group and then
 * SwapUtility.List to rewrite the group list.
 */
using DataPool.Project;
using GalvaVan.Common;
using GalvaVan.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using DataPool;
using GalvaVan.ViewModel;

namespace GalvaVan.Queries
{
    public class FlexibleLayer
    {
        public static FlexibleLayerProperty Create(int fixedid, int fixedlayer_id)
        {
            // The id is free across the fixed (fixedid's among them), flexible, group and graphic
            // stores, so an id lookup in the tree finds this layer alone.
            int id = Graphic.MakeId();

            var newprop = DataPool.DataPool.Instance.
                FlexibleLayerProperties.AddProperty(id);

            newprop.Name = NewName(fixedlayer_id);

            return newprop;

        }
        /// <summary>
        /// Ids with no match add nothing. If no id matches at all, the method returns null rather
        /// than an empty sequence. The query is deferred, so Count() and each later enumeration
        /// rescan the store.
        /// </summary>
        public static IEnumerable<FlexibleLayerProperty> Get(IEnumerable<int> property_ids)
        {
            IEnumerable<FlexibleLayerProperty> result =
                property_ids.SelectMany(x =>
                    DataPool.DataPool.Instance.
                        FlexibleLayerProperties.Where(y => y.PropertyId == x));

            if (result.Count() == 0) return null;
            return result;
        }
        /// <summary>
        /// Only the first property with this id is updated, and nothing happens if none exists.
        /// Groups gets a new List built from groups, so later changes to the caller's sequence are
        /// not seen.
        /// </summary>
        public static void Commit(int propertyid, string name, bool islocked, bool isvisible, IEnumerable<int> groups)
        {
            var result = DataPool.DataPool.Instance.FlexibleLayerProperties.
                Where(d => d.PropertyId == propertyid);
            if (result.Count() == 0) return;

            var reference = result.First();
            reference.Name = name;
            reference.IsVisible = isvisible;
            reference.IsLocked = islocked;
            reference.Groups = null;
            reference.Groups = new List<int>(groups);
        }
        /// <summary>
        /// Appends the number to the FlexibleLayerName text, so a text "Layer" with 3 gives
        /// "Layer3". First() throws if the key is absent.
        /// </summary>
        public static string NewName(int increment)
        {
            return new StringTableHolder("ObjectManager")
                .Where(x => x.Key == "FlexibleLayerName").First().Value + increment;
        }
        public static int Copy(int fixedlayer_id)
        {
            var Property = DataPool.DataPool.Instance.
                FlexibleLayerProperties.CopyProperty(fixedlayer_id, -1);

            // Maps each old group id to its copy's id. Groups must hold distinct ids, because
            // Dictionary.Add throws on a repeated key.
            var dic = new Dictionary<int, int>();
            foreach (var id in Property.Groups)
            {
                dic.Add(id, GalvaVan.Queries.Group.Copy(id));
            }

            Property.Groups = SwapUtility.List(Property.Groups, dic);

            return Property.PropertyId;
        }
        public static void Delete(int id)
        {
            QueriesInnerUtility.Delete<FlexibleLayerProperty, FlexibleLayerProperties, Group>(id, "Groups",
                    DataPool.DataPool.Instance.FlexibleLayerProperties);
        }
    }
}
