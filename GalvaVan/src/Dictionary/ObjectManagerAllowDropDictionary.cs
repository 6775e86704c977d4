using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Whether the nodes dragged in the object panel may be dropped on a node. The key is the
    /// target node's State, the arguments the target id and the dragged ids. Flexible layers go
    /// into a fixed layer or before another flexible layer; groups and graphics go into a
    /// flexible layer or before another group or graphic.
    /// </summary>
    public class ObjectManagerAllowDropDictionary : Dictionary<int, Func<int, List<int>, bool>>
    {
        public static ObjectManagerAllowDropDictionary Instance
        {
            get { return singleton; }
        }

        private static ObjectManagerAllowDropDictionary singleton = new ObjectManagerAllowDropDictionary();

        /// <summary>
        /// Only flexible layers, and no other fixed layer may lose its last one.
        /// </summary>
        private Func<int, List<int>, bool> allow_fixedlayer = (target, ids) =>
        {
            return IsAllLayers(ids) && !IsLastLayerTaken(target, ids);
        };

        private Func<int, List<int>, bool> allow_flexiblelayer = (target, ids) =>
        {
            if (ids.Contains(target))
            {
                return false;
            }
            if (IsAllLayers(ids))
            {
                XElement owner = ObjectManagerUtility.FindOwner("FixedLayer", "FlexibleLayers", target);
                return owner != null && !IsLastLayerTaken(owner.XParserInt("PropertyId"), ids);
            }
            return IsAllShapes(ids);
        };

        /// <summary>
        /// Groups and graphics only, and not before a group that is itself dragged; a graphic
        /// inside a group stands for its group.
        /// </summary>
        private Func<int, List<int>, bool> allow_shape = (target, ids) =>
        {
            if (ids.Contains(target) || !IsAllShapes(ids))
            {
                return false;
            }
            int place = GetPlace(target);
            return place != 0 && !ids.Select(x => GetUnit(x)).Contains(place);
        };

        private ObjectManagerAllowDropDictionary()
        {
            this.Add((int)NodeState.FixedLayer, allow_fixedlayer);
            this.Add((int)NodeState.FlexibleLayer, allow_flexiblelayer);
            this.Add((int)NodeState.Group, allow_shape);
            this.Add((int)NodeState.Graphic, allow_shape);
        }

        private static bool IsAllLayers(List<int> ids)
        {
            return ids.Count > 0 && ids.All(id => { XElement x = ObjectManagerUtility.FindElement(id); return x != null && x.Name.LocalName == "FlexibleLayer"; });
        }

        private static bool IsAllShapes(List<int> ids)
        {
            return ids.Count > 0 && ids.All(id =>
            {
                XElement x = ObjectManagerUtility.FindElement(id);
                return x != null && x.Name.LocalName != "FixedLayer" && x.Name.LocalName != "FlexibleLayer";
            });
        }

        /// <summary>
        /// True when moving the layers to the fixed layer target would leave another fixed layer
        /// without flexible layers.
        /// </summary>
        private static bool IsLastLayerTaken(int target, List<int> ids)
        {
            foreach (XElement fixedLayer in MasterDesignDataModel.GetInstance().DesignDocument.Where(x => x.Name.LocalName == "FixedLayer"))
            {
                if (fixedLayer.XParserInt("PropertyId") == target)
                {
                    continue;
                }
                var layers = fixedLayer.Elements("FlexibleLayers").Elements("int").Select(x => int.Parse(x.Value)).ToList();
                if (layers.Count > 0 && layers.All(x => ids.Contains(x)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The id under which the node's shapes stand in their flexible layer: the group itself, or
        /// the group a graphic belongs to; 0 when there is none.
        /// </summary>
        internal static int GetPlace(int id)
        {
            XElement element = ObjectManagerUtility.FindElement(id);
            if (element == null)
            {
                return 0;
            }
            if (element.Name.LocalName == "Group")
            {
                return id;
            }
            XElement group = ObjectManagerUtility.FindOwner("Group", "Graphics", id);
            return group == null ? 0 : group.XParserInt("PropertyId");
        }

        /// <summary>
        /// The id a flexible layer lists for the node: the group itself, or the group of a graphic
        /// that stands alone. A graphic inside a group of several graphics has none of its own
        /// (0); dropping gives it a new group.
        /// </summary>
        internal static int GetUnit(int id)
        {
            int place = GetPlace(id);
            if (place == 0 || place == id)
            {
                return place;
            }
            XElement group = ObjectManagerUtility.FindOwner("Group", "Graphics", id);
            return group.Elements("Graphics").Elements("int").Count() > 1 ? 0 : place;
        }
    }
}
