using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalvaVan.Common;
using GalvaVan.Utilities;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// How a click on a node of the object panel changes the selection. The key is Ctrl (1) plus
    /// Shift (2): 0 selects the node alone, 1 toggles it, 2 selects the range from the first
    /// selected node to it, 3 adds the range from the last selected node to it. The arguments are
    /// the clicked node, the selected nodes and the tree.
    /// </summary>
    public class ObjectManagerMouseSelectDictionary : Dictionary<int, Action<DesignObjectTreeNode, List<DesignObjectTreeNode>, ObservableCollection<DesignObjectTreeNode>>>
    {
        public static ObjectManagerMouseSelectDictionary Instance
        {
            get { return singleton; }
        }

        private static ObjectManagerMouseSelectDictionary singleton = new ObjectManagerMouseSelectDictionary();

        /// <summary>
        /// Like a plain click on the design surface, everything selected so far is dropped and
        /// undecorated first.
        /// </summary>
        private Action<DesignObjectTreeNode, List<DesignObjectTreeNode>, ObservableCollection<DesignObjectTreeNode>> select_single = (node, selected, items) =>
        {
            ClearSelection(selected);
            node.IsSelected = true;
            selected.Add(node);
        };

        /// <summary>
        /// A selected node is dropped together with its shapes; any other node is added.
        /// </summary>
        private Action<DesignObjectTreeNode, List<DesignObjectTreeNode>, ObservableCollection<DesignObjectTreeNode>> select_toggle = (node, selected, items) =>
        {
            if (selected.Contains(node))
            {
                List<DesignObjectTreeNode> target = new List<DesignObjectTreeNode> { node };
                ObjectManagerUtility.SendSelectedInfo(target, false);
                ObjectManagerUtility.SendDecorateInfo(target, x => true, false);
                node.IsSelected = false;
                selected.Remove(node);
                return;
            }
            node.IsSelected = true;
            selected.Add(node);
        };

        /// <summary>
        /// The first selected node stays the anchor, so further Shift clicks move only the other
        /// end of the range.
        /// </summary>
        private Action<DesignObjectTreeNode, List<DesignObjectTreeNode>, ObservableCollection<DesignObjectTreeNode>> select_range = (node, selected, items) =>
        {
            DesignObjectTreeNode anchor = selected.FirstOrDefault();
            List<DesignObjectTreeNode> range = Range(anchor, node, items);
            ClearSelection(selected);
            foreach (DesignObjectTreeNode item in range)
            {
                item.IsSelected = true;
                selected.Add(item);
            }
        };

        private Action<DesignObjectTreeNode, List<DesignObjectTreeNode>, ObservableCollection<DesignObjectTreeNode>> select_add_range = (node, selected, items) =>
        {
            DesignObjectTreeNode anchor = selected.LastOrDefault();
            foreach (DesignObjectTreeNode item in Range(anchor, node, items))
            {
                if (!selected.Contains(item))
                {
                    item.IsSelected = true;
                    selected.Add(item);
                }
            }
        };

        private ObjectManagerMouseSelectDictionary()
        {
            this.Add(0, select_single);
            this.Add(1, select_toggle);
            this.Add(2, select_range);
            this.Add(3, select_add_range);
        }

        private static void ClearSelection(List<DesignObjectTreeNode> selected)
        {
            SelectorUtility.Instance.UnSelectedAllItems();
            foreach (DesignObjectTreeNode item in selected)
            {
                item.IsSelected = false;
            }
            selected.Clear();
        }

        /// <summary>
        /// The nodes of the clicked node's kind that the tree shows from the anchor to the clicked
        /// node, anchor first; locked nodes are left out. Without an anchor only the clicked node.
        /// </summary>
        private static List<DesignObjectTreeNode> Range(DesignObjectTreeNode anchor, DesignObjectTreeNode node, IEnumerable<DesignObjectTreeNode> items)
        {
            List<DesignObjectTreeNode> all = ObjectManagerUtility.Flatten(items);
            int from = anchor == null ? -1 : all.IndexOf(anchor);
            int to = all.IndexOf(node);
            if (from < 0 || to < 0)
            {
                return new List<DesignObjectTreeNode> { node };
            }

            int step = from <= to ? 1 : -1;
            List<DesignObjectTreeNode> range = new List<DesignObjectTreeNode>();
            for (int i = from; i != to + step; i += step)
            {
                if (all[i].State == node.State && !all[i].IsLocked)
                {
                    range.Add(all[i]);
                }
            }
            return range;
        }
    }
}
