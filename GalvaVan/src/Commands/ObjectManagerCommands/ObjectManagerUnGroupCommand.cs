/*
 * Ungroups the groups selected in the object manager tree and is bound to Ctrl+U. Each selected
 * group keeps its first child. Every further child gets a new group element, placed in the
 * flexible layer order right after the previous one, and is then deleted from the source group.
 * Finally the collection is refreshed, the tree rebuilt from the design document and the
 * multi-selection context bar shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using DataPool;
using GalvaVan.Common;
using GalvaVan.Dictionary;
using GalvaVan.Graphic;
using GalvaVan.GraphicTool;
using GalvaVan.Queries;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    public class ObjectManagerUnGroupCommand : ExecutorCommand
    {
        public ObjectManagerUnGroupCommand()
            : base(Key.U, ModifierKeys.Control)
        {
        }
		
		/// <summary>
		/// Enabled only when at least one node is selected and every selected node is a group. Each
		/// outcome is also pushed to the ungroup control through SetUnGroupEnable.
		/// </summary>
		public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            List<DesignObjectTreeNode> selectedNode = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            if (selectedNode.Count() < 1)
            {
                e.CanExecute = false;
                ObjectManagerUtility.SetUnGroupEnable(e.CanExecute);
                return;
            }
            IEnumerable<DesignObjectTreeNode> groupOrImage = selectedNode.Where(x => x.State != (int)NodeState.Group);
            if (groupOrImage.Count() > 0)
            {
                e.CanExecute = false;
                ObjectManagerUtility.SetUnGroupEnable(e.CanExecute);
                return;
            }

            e.CanExecute = true;
            ObjectManagerUtility.SetUnGroupEnable(e.CanExecute);
		}

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            List<DesignObjectTreeNode> selectedNode = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            int sourceId = 0;  //fromId
            List<int> unGroupId = new List<int>();  //toIds
            for (int i = 1; i < selectedNode.Count; i++)
            {
                unGroupId.Add(selectedNode[i].ID);
            }

            // Snapshot of the FlexibleLayer elements, taken before any new elements are added to
            // the document.
            var listFlex = new List<XElement>(MasterDesignDataModel.GetInstance().DesignDocument.Where(x => x.Name.LocalName == "FlexibleLayer"));
            int befId = 0;
            foreach (var intoGroup in selectedNode)
            {
                // befId starts at the source group so the first new element goes right after it,
                // then advances to chain the rest in order.
                sourceId = befId = intoGroup.ID;

                foreach (DesignObjectTreeNode node in intoGroup.Nodes)
                {
                    if (intoGroup.Nodes.First() != node)
                    {
                        // Example: a group 10 with children n1, n2, n3 keeps n1. n2 gets a new
                        // element g inserted after 10, and n3 gets one inserted after g.
                        var newFlex = GroupTool.CreateXElement(node.ID);
                        MasterDesignDataModel.GetInstance().DesignDocument.SimpleAdd(newFlex);
                        int newId = newFlex.XParserInt("PropertyId");
                        // The PropertyId of the FlexibleLayer entry that GetRelation finds for the
                        // source group is passed along with the previous and new ids.
                        FlexibleLayerTool.AddAfterSelf(listFlex, GetRelation(sourceId.ToString()).XParserInt("PropertyId"), befId, newId);
                        befId = newId;
                    }
                }
            }

            {
                // Taken after the first pass, so it includes any Group elements that pass added.
                // The same children skipped there are the ones deleted from their source group
                // here.
                var listGroup = new List<XElement>(MasterDesignDataModel.GetInstance().DesignDocument.Where(x => x.Name.LocalName == "Group"));
                foreach (var intoGroup in selectedNode)
                {
                    sourceId = intoGroup.ID;
                    foreach (DesignObjectTreeNode node in intoGroup.Nodes)
                    {
                        if (intoGroup.Nodes.First() != node)
                            GroupTool.DeleteId(listGroup, sourceId, node.ID);
                    }
                }
                // Refresh steps run once, after all edits, so the tree and bindings see the final
                // document.
                MasterDesignDataModel.GetInstance().DesignDocument.RegexCollection();
                MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);
                MasterDesignDataModel.GetInstance().SendPropertyChanged("GroupDocument");
                MasterDesignViewModel.GetInstance().SelectContextBar(GraphicContextBarDictionary.Instance.Multi);
            }
        }
        private XElement GetRelation(string id)
        {
            return XElementUtility.GetOrgnaizer("FlexibleLayer", "Groups", id);
        }
    }
}
