using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Removes the elements of the nodes selected in the object panel from the design document,
    /// together with the ids that refer to them. The key is a DeleteKey value, the argument the
    /// selected node ids. Fixed layers are never deleted (ObjectManagerUtility.IsPrepareDeleteAllow),
    /// so FIXEDLAYER has no entry.
    /// </summary>
    public class ObjectManagerExcuteDeleteDictionary : Dictionary<int, Action<List<int>>>
    {
        public static ObjectManagerExcuteDeleteDictionary Instance
        {
            get { return singleton; }
        }

        private static ObjectManagerExcuteDeleteDictionary singleton = new ObjectManagerExcuteDeleteDictionary();

        /// <summary>
        /// A flexible layer goes with every group and graphic in it.
        /// </summary>
        private Action<List<int>> delete_layer = ids =>
        {
            foreach (int id in ids)
            {
                DeleteFlexibleLayer(id);
            }
            MasterDesignDataModel.GetInstance().DesignDocument.RegexCollection();
        };

        /// <summary>
        /// A group goes with all of its graphics.
        /// </summary>
        private Action<List<int>> delete_group = ids =>
        {
            foreach (int id in ids)
            {
                DeleteGroup(id);
            }
            MasterDesignDataModel.GetInstance().DesignDocument.RegexCollection();
        };

        /// <summary>
        /// The document's own Remove takes the graphic out of its group, and a group left empty
        /// out of its layer, alone or not.
        /// </summary>
        private Action<List<int>> delete_graphic = ids =>
        {
            foreach (int id in ids)
            {
                DeleteGraphic(id);
            }
        };

        /// <summary>
        /// Each id by its own kind. A graphic whose group or layer went before is skipped.
        /// </summary>
        private Action<List<int>> delete_multi = ids =>
        {
            foreach (int id in ids)
            {
                XElement element = ObjectManagerUtility.FindElement(id);
                if (element == null)
                {
                    continue;
                }
                switch (element.Name.LocalName)
                {
                    case "FlexibleLayer":
                        DeleteFlexibleLayer(id);
                        break;
                    case "Group":
                        DeleteGroup(id);
                        break;
                    default:
                        DeleteGraphic(id);
                        break;
                }
            }
            MasterDesignDataModel.GetInstance().DesignDocument.RegexCollection();
        };

        private ObjectManagerExcuteDeleteDictionary()
        {
            this.Add((int)DeleteKey.LAYER, delete_layer);
            this.Add((int)DeleteKey.GROUP, delete_group);
            this.Add((int)DeleteKey.GRAPHIC, delete_graphic);
            this.Add((int)DeleteKey.GRAPHICGROUP, delete_graphic);
            this.Add((int)DeleteKey.MULTI, delete_multi);
        }

        private static void DeleteFlexibleLayer(int id)
        {
            var document = MasterDesignDataModel.GetInstance().DesignDocument;
            XElement layer = document.FirstOrDefault(x => x.Name.LocalName == "FlexibleLayer" && x.XParserInt("PropertyId") == id);
            if (layer == null)
            {
                return;
            }

            foreach (int groupId in layer.Elements("Groups").Elements("int").Select(x => int.Parse(x.Value)).ToList())
            {
                DeleteGroup(groupId);
            }

            XElement owner = ObjectManagerUtility.FindOwner("FixedLayer", "FlexibleLayers", id);
            if (owner != null)
            {
                ObjectManagerUtility.FindEntry(owner, "FlexibleLayers", id).Remove();
            }
            document.SimpleRemove(layer);
        }

        private static void DeleteGroup(int id)
        {
            var document = MasterDesignDataModel.GetInstance().DesignDocument;
            XElement group = document.FirstOrDefault(x => x.Name.LocalName == "Group" && x.XParserInt("PropertyId") == id);
            if (group == null)
            {
                return;
            }

            foreach (int graphicId in group.Elements("Graphics").Elements("int").Select(x => int.Parse(x.Value)).ToList())
            {
                XElement graphic = FindGraphic(graphicId);
                if (graphic != null)
                {
                    document.SimpleRemove(graphic);
                }
            }

            XElement owner = ObjectManagerUtility.FindOwner("FlexibleLayer", "Groups", id);
            if (owner != null)
            {
                ObjectManagerUtility.FindEntry(owner, "Groups", id).Remove();
            }
            document.SimpleRemove(group);
        }

        private static void DeleteGraphic(int id)
        {
            XElement graphic = FindGraphic(id);
            if (graphic == null)
            {
                return;
            }
            MasterDesignDataModel.GetInstance().DesignDocument.Remove(graphic);
        }

        private static XElement FindGraphic(int id)
        {
            return MasterDesignDataModel.GetInstance().DesignDocument.FirstOrDefault(x => x.Name.LocalName != "FixedLayer"
                && x.Name.LocalName != "FlexibleLayer" && x.Name.LocalName != "Group" && x.XParserInt("PropertyId") == id);
        }
    }
}
