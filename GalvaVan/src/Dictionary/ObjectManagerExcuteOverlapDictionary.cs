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
    /// Changes the overlap of the graphics and groups selected in the object panel. Shapes are
    /// drawn in the order of the id lists (RegexCollection), later ones on top, so moving to the
    /// front moves an id towards the end of its list: a group's id in its flexible layer, or a
    /// graphic's id inside a group of several graphics.
    /// </summary>
    public class ObjectManagerExcuteOverlapDictionary : Dictionary<OverlapMoveType, Action>
    {
        public static ObjectManagerExcuteOverlapDictionary Instance
        {
            get { return singleton; }
        }

        private static ObjectManagerExcuteOverlapDictionary singleton = new ObjectManagerExcuteOverlapDictionary();

        private ObjectManagerExcuteOverlapDictionary()
        {
            this.Add(OverlapMoveType.FRONT, () => Move(OverlapMoveType.FRONT));
            this.Add(OverlapMoveType.BACK, () => Move(OverlapMoveType.BACK));
            this.Add(OverlapMoveType.BRINGFRONT, () => Move(OverlapMoveType.BRINGFRONT));
            this.Add(OverlapMoveType.BRINGBACK, () => Move(OverlapMoveType.BRINGBACK));
        }

        private static void Move(OverlapMoveType type)
        {
            MasterDesignDataModel model = MasterDesignDataModel.GetInstance();
            List<int> selectedIds = model.ObjectManagerViewModel.SelectedNode.Select(x => x.ID).ToList();
            List<XElement> entries = new List<XElement>();
            foreach (DesignObjectTreeNode node in model.ObjectManagerViewModel.SelectedNode)
            {
                XElement entry = GetEntry(node);
                if (entry != null && !entries.Contains(entry))
                {
                    entries.Add(entry);
                }
            }
            if (entries.Count == 0)
            {
                return;
            }

            model.DeterminateUndoRedoList();

            // Entries are moved list by list in an order that keeps the moved ones in their
            // relative order: the frontmost first when stepping or bringing to the back.
            foreach (var siblings in entries.GroupBy(x => x.Parent).ToList())
            {
                List<XElement> ordered = siblings.OrderBy(x => x.ElementsBeforeSelf().Count()).ToList();
                if (type == OverlapMoveType.FRONT || type == OverlapMoveType.BRINGBACK)
                {
                    ordered.Reverse();
                }
                foreach (XElement entry in ordered)
                {
                    MoveEntry(entry, type, ordered);
                }
            }

            model.DesignDocument.RegexCollection();
            model.ObjectManagerViewModel.Update(model.DesignID, model.DesignDocument);
            model.SendPropertyChanged("ShapesDocument", "GroupDocument");

            // The tree was rebuilt, so the moved nodes are selected again in it.
            foreach (int id in selectedIds)
            {
                foreach (DesignObjectTreeNode node in ObjectManagerUtility.Flatten(model.ObjectManagerViewModel.Items))
                {
                    if (node.ID == id && !model.ObjectManagerViewModel.SelectedNode.Contains(node))
                    {
                        node.IsSelected = true;
                        model.ObjectManagerViewModel.SelectedNode.Add(node);
                        break;
                    }
                }
            }
            model.ObjectManagerViewModel.SendPropertyChanged("IsEnableOverlap");
        }

        /// <summary>
        /// The id entry whose place in its list gives the node's overlap; null for layers.
        /// </summary>
        private static XElement GetEntry(DesignObjectTreeNode node)
        {
            int id = node.ID;
            if (node.State == (int)NodeState.Graphic)
            {
                XElement group = ObjectManagerUtility.FindOwner("Group", "Graphics", id);
                if (group == null)
                {
                    return null;
                }
                // A graphic alone in its group moves with that group.
                if (group.Elements("Graphics").Elements("int").Count() > 1)
                {
                    return ObjectManagerUtility.FindEntry(group, "Graphics", id);
                }
                id = group.XParserInt("PropertyId");
            }
            else if (node.State != (int)NodeState.Group)
            {
                return null;
            }

            XElement layer = ObjectManagerUtility.FindOwner("FlexibleLayer", "Groups", id);
            if (layer == null)
            {
                return null;
            }
            return ObjectManagerUtility.FindEntry(layer, "Groups", id);
        }

        /// <summary>
        /// A step never passes another moved entry, so neighbours that move together keep their
        /// order.
        /// </summary>
        private static void MoveEntry(XElement entry, OverlapMoveType type, List<XElement> moved)
        {
            XElement parent = entry.Parent;
            switch (type)
            {
                case OverlapMoveType.FRONT:
                    XElement next = entry.ElementsAfterSelf("int").FirstOrDefault();
                    if (next == null || moved.Contains(next))
                    {
                        return;
                    }
                    entry.Remove();
                    next.AddAfterSelf(entry);
                    break;
                case OverlapMoveType.BACK:
                    XElement previous = entry.ElementsBeforeSelf("int").LastOrDefault();
                    if (previous == null || moved.Contains(previous))
                    {
                        return;
                    }
                    entry.Remove();
                    previous.AddBeforeSelf(entry);
                    break;
                case OverlapMoveType.BRINGFRONT:
                    entry.Remove();
                    parent.Add(entry);
                    break;
                case OverlapMoveType.BRINGBACK:
                    entry.Remove();
                    parent.AddFirst(entry);
                    break;
            }
        }
    }
}
