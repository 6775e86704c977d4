using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.Dictionary;
using GalvaVan.ViewModel;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Shared helpers of the object panel: its buttons, the hooks that show their enabled state,
    /// the checks run before a drag or a delete, and the hand-over of the tree selection to the
    /// design surface.
    /// </summary>
    public static class ObjectManagerUtility
    {
        /// <summary>
        /// The panel's buttons in the order new layer, delete, group, ungroup.
        /// </summary>
        public static List<UIElement> buttons = new List<UIElement>();

        /// <summary>
        /// Set by the panel; each shows whether its button's action is available.
        /// </summary>
        public static Action<bool> AddLayerEnableAction;
        public static Action<bool> GroupEnableAction;
        public static Action<bool> UnGroupEnableAction;
        public static Action<bool> DeleteEnableAction;

        #region 有効状態

        public static void SetAddLayerEnable(bool isEnable)
        {
            if (AddLayerEnableAction != null)
            {
                AddLayerEnableAction(isEnable);
            }
        }

        public static void SetGroupEnable(bool isEnable)
        {
            if (GroupEnableAction != null)
            {
                GroupEnableAction(isEnable);
            }
        }

        public static void SetUnGroupEnable(bool isEnable)
        {
            if (UnGroupEnableAction != null)
            {
                UnGroupEnableAction(isEnable);
            }
        }

        public static void SetDeleteEnable(bool isEnable)
        {
            if (DeleteEnableAction != null)
            {
                DeleteEnableAction(isEnable);
            }
        }

        #endregion

        #region 事前チェック

        /// <summary>
        /// Whether the nodes with these ids may be dragged: every id must be in the document, no
        /// fixed layer may be among them, and flexible layers are not dragged together with groups
        /// or graphics.
        /// </summary>
        public static bool IsPrepareAllow(List<int> ids)
        {
            if (ids == null || ids.Count == 0)
            {
                return false;
            }

            List<string> names = new List<string>();
            foreach (int id in ids)
            {
                XElement element = FindElement(id);
                if (element == null)
                {
                    return false;
                }
                names.Add(element.Name.LocalName);
            }

            if (names.Contains("FixedLayer"))
            {
                return false;
            }

            int layerCount = names.Count(x => x == "FlexibleLayer");
            return layerCount == 0 || layerCount == names.Count;
        }

        /// <summary>
        /// Whether the nodes with these ids may be deleted: fixed layers are never deleted, and
        /// every fixed layer keeps at least one flexible layer, which is where new shapes go.
        /// </summary>
        public static bool IsPrepareDeleteAllow(List<int> ids)
        {
            if (ids.Any(id => { XElement element = FindElement(id); return element != null && element.Name.LocalName == "FixedLayer"; }))
            {
                return false;
            }

            foreach (XElement fixedLayer in MasterDesignDataModel.GetInstance().DesignDocument.Where(x => x.Name.LocalName == "FixedLayer"))
            {
                var layers = fixedLayer.Elements("FlexibleLayers").Elements("int").Select(x => int.Parse(x.Value)).ToList();
                if (layers.Count > 0 && layers.All(x => ids.Contains(x)))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 選択情報

        /// <summary>
        /// Shows the context bar that fits the shapes now selected: none, the bar of the one
        /// shape, the group bar when one group node is selected, or else the multi bar.
        /// </summary>
        public static void ChangeDesignContextBar()
        {
            MasterDesignViewModel designViewModel = MasterDesignViewModel.GetInstance();
            int count = designViewModel.SelectedDocument.Count;

            if (count < 1)
            {
                designViewModel.SelectedGraphicContextBar.Clear();
                return;
            }

            if (count == 1)
            {
                designViewModel.SelectContextBar(designViewModel.SelectedDocument[0]);
                return;
            }

            List<DesignObjectTreeNode> nodes = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            if (nodes.Count == 1 && nodes[0].State == (int)NodeState.Group)
            {
                designViewModel.SelectContextBar(GraphicContextBarDictionary.Instance.Group);
                return;
            }
            designViewModel.SelectContextBar(GraphicContextBarDictionary.Instance.Multi);
        }

        /// <summary>
        /// Adds the shapes of the nodes to the design selection, or removes them from it. Layers
        /// carry no shape of their own; a group carries the shapes of its graphics. As with
        /// MasterDesignViewModel.AddSelectedDocument, locked and hidden shapes are not added.
        /// </summary>
        public static void SendSelectedInfo(List<DesignObjectTreeNode> nodes, bool isSelected)
        {
            ObservableCollection<XElement> selected = MasterDesignViewModel.GetInstance().SelectedDocument;
            foreach (XElement element in GetGraphicElements(nodes))
            {
                if (isSelected)
                {
                    if (!selected.Contains(element) && !element.XParserBool("IsLocked") && element.XParserBool("IsVisible"))
                    {
                        selected.Add(element);
                    }
                }
                else
                {
                    selected.Remove(element);
                }
            }
            GraphicToolbarUtility.NotifyUpdateStates();
        }

        /// <summary>
        /// Sets IsDecorate on the shapes of the nodes that pass the filter.
        /// </summary>
        public static void SendDecorateInfo(List<DesignObjectTreeNode> nodes, Func<XElement, bool> filter, bool isDecorate)
        {
            foreach (XElement element in GetGraphicElements(nodes))
            {
                if (filter(element))
                {
                    XElementUtility.SetXElementIsDecorate(element, isDecorate);
                }
            }
        }

        #endregion

        #region 展開状態

        /// <summary>
        /// Returns the ids of the expanded nodes, so the tree can be rebuilt and expanded again.
        /// </summary>
        public static List<int> MemetoExpander(ref ObservableCollection<DesignObjectTreeNode> items)
        {
            List<int> expanded = new List<int>();
            foreach (DesignObjectTreeNode node in Flatten(items))
            {
                if (node.IsExpanded)
                {
                    expanded.Add(node.ID);
                }
            }
            return expanded;
        }

        /// <summary>
        /// Expands the nodes whose ids MemetoExpander returned; nodes new to the tree stay closed.
        /// </summary>
        public static void RestoreExpander(ref ObservableCollection<DesignObjectTreeNode> items, List<int> handle)
        {
            foreach (DesignObjectTreeNode node in Flatten(items))
            {
                if (handle.Contains(node.ID))
                {
                    node.IsExpanded = true;
                }
            }
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// Every node of the tree, each before its children, in the order the tree shows them.
        /// </summary>
        internal static List<DesignObjectTreeNode> Flatten(IEnumerable<DesignObjectTreeNode> items)
        {
            List<DesignObjectTreeNode> list = new List<DesignObjectTreeNode>();
            foreach (DesignObjectTreeNode node in items)
            {
                list.Add(node);
                if (node.Nodes != null)
                {
                    list.AddRange(Flatten(node.Nodes));
                }
            }
            return list;
        }

        /// <summary>
        /// The document element with this PropertyId, or null.
        /// </summary>
        internal static XElement FindElement(int id)
        {
            return MasterDesignDataModel.GetInstance().DesignDocument.FirstOrDefault(x => x.XParserInt("PropertyId") == id);
        }

        /// <summary>
        /// The element named localName whose listName list holds id, or null.
        /// </summary>
        internal static XElement FindOwner(string localName, string listName, int id)
        {
            string value = id.ToString();
            return MasterDesignDataModel.GetInstance().DesignDocument.FirstOrDefault(x => x.Name.LocalName == localName
                && x.Elements(listName).Elements("int").Any(y => y.Value == value));
        }

        /// <summary>
        /// The int entry for id in the owner's listName list, or null.
        /// </summary>
        internal static XElement FindEntry(XElement owner, string listName, int id)
        {
            string value = id.ToString();
            return owner.Elements(listName).Elements("int").FirstOrDefault(x => x.Value == value);
        }

        /// <summary>
        /// The shapes the nodes stand for, each once.
        /// </summary>
        private static List<XElement> GetGraphicElements(IEnumerable<DesignObjectTreeNode> nodes)
        {
            List<XElement> elements = new List<XElement>();
            foreach (DesignObjectTreeNode node in nodes)
            {
                if (node.State == (int)NodeState.Graphic)
                {
                    XElement element = MasterDesignDataModel.GetInstance().DesignDocument.FirstOrDefault(x => x.Name.LocalName != "FixedLayer"
                        && x.Name.LocalName != "FlexibleLayer" && x.Name.LocalName != "Group" && x.XParserInt("PropertyId") == node.ID);
                    if (element != null && !elements.Contains(element))
                    {
                        elements.Add(element);
                    }
                }
                else if (node.State == (int)NodeState.Group && node.Nodes != null)
                {
                    foreach (XElement element in GetGraphicElements(node.Nodes))
                    {
                        if (!elements.Contains(element))
                        {
                            elements.Add(element);
                        }
                    }
                }
            }
            return elements;
        }

        #endregion
    }
}
