using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Moves the nodes dragged in the object panel to the node they were dropped on, by moving
    /// their ids between the id lists of the design document. The key is the target node's State,
    /// the arguments the target id and the dragged ids; a drop that
    /// ObjectManagerAllowDropDictionary refuses changes nothing. The caller rebuilds the document
    /// order and the tree afterwards.
    /// </summary>
    public class ObjectManagerExcuteDropDictionary : Dictionary<int, Action<int, List<int>>>
    {
        public static ObjectManagerExcuteDropDictionary Instance
        {
            get { return singleton; }
        }

        private static ObjectManagerExcuteDropDictionary singleton = new ObjectManagerExcuteDropDictionary();

        /// <summary>
        /// Flexible layers go to the end of the fixed layer.
        /// </summary>
        private Action<int, List<int>> drop_fixedlayer = (target, ids) =>
        {
            if (!ObjectManagerAllowDropDictionary.Instance[(int)NodeState.FixedLayer](target, ids))
            {
                return;
            }
            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();

            XElement fixedLayer = ObjectManagerUtility.FindElement(target);
            foreach (int id in ids)
            {
                TakeLayer(id);
                fixedLayer.Element("FlexibleLayers").Add(new XElement("int", id));
            }
        };

        /// <summary>
        /// Flexible layers go before the target layer; groups and graphics go to the end of it.
        /// </summary>
        private Action<int, List<int>> drop_flexiblelayer = (target, ids) =>
        {
            if (!ObjectManagerAllowDropDictionary.Instance[(int)NodeState.FlexibleLayer](target, ids))
            {
                return;
            }
            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();

            XElement layer = ObjectManagerUtility.FindElement(target);
            if (ObjectManagerUtility.FindElement(ids.First()).Name.LocalName == "FlexibleLayer")
            {
                XElement fixedLayer = ObjectManagerUtility.FindOwner("FixedLayer", "FlexibleLayers", target);
                foreach (int id in ids)
                {
                    TakeLayer(id);
                    ObjectManagerUtility.FindEntry(fixedLayer, "FlexibleLayers", target).AddBeforeSelf(new XElement("int", id));
                }
                return;
            }

            foreach (int id in ids)
            {
                layer.Element("Groups").Add(new XElement("int", TakeUnit(id)));
            }
        };

        /// <summary>
        /// Groups and graphics go before the target's group in the target's flexible layer.
        /// </summary>
        private Action<int, List<int>> drop_shape = (target, ids) =>
        {
            if (!ObjectManagerAllowDropDictionary.Instance[(int)NodeState.Graphic](target, ids))
            {
                return;
            }
            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();

            int place = ObjectManagerAllowDropDictionary.GetPlace(target);
            foreach (int id in ids)
            {
                int unit = TakeUnit(id);
                XElement layer = ObjectManagerUtility.FindOwner("FlexibleLayer", "Groups", place);
                ObjectManagerUtility.FindEntry(layer, "Groups", place).AddBeforeSelf(new XElement("int", unit));
            }
        };

        private ObjectManagerExcuteDropDictionary()
        {
            this.Add((int)NodeState.FixedLayer, drop_fixedlayer);
            this.Add((int)NodeState.FlexibleLayer, drop_flexiblelayer);
            this.Add((int)NodeState.Group, drop_shape);
            this.Add((int)NodeState.Graphic, drop_shape);
        }

        /// <summary>
        /// Takes the flexible layer's id out of its fixed layer.
        /// </summary>
        private static void TakeLayer(int id)
        {
            XElement owner = ObjectManagerUtility.FindOwner("FixedLayer", "FlexibleLayers", id);
            if (owner != null)
            {
                ObjectManagerUtility.FindEntry(owner, "FlexibleLayers", id).Remove();
            }
        }

        /// <summary>
        /// Takes the node's group id out of its flexible layer and returns it. A graphic inside a
        /// group of several graphics leaves that group and gets a new group of its own, as
        /// ungrouping does.
        /// </summary>
        private static int TakeUnit(int id)
        {
            int unit = ObjectManagerAllowDropDictionary.GetUnit(id);
            if (unit == 0)
            {
                XElement group = ObjectManagerUtility.FindOwner("Group", "Graphics", id);
                ObjectManagerUtility.FindEntry(group, "Graphics", id).Remove();
                XElement newGroup = GroupTool.CreateXElement(id);
                MasterDesignDataModel.GetInstance().DesignDocument.SimpleAdd(newGroup);
                return newGroup.XParserInt("PropertyId");
            }

            XElement layer = ObjectManagerUtility.FindOwner("FlexibleLayer", "Groups", unit);
            if (layer != null)
            {
                ObjectManagerUtility.FindEntry(layer, "Groups", unit).Remove();
            }
            return unit;
        }
    }
}
