/*
 * Deletes the nodes selected in the object manager tree. It runs on the Delete key without
 * modifiers and can also be called as an ICommand. It is allowed only when at least one node is
 * selected and ObjectManagerUtility accepts their IDs, and that result also sets the delete
 * control's enabled state. Execute first sorts the selection into a DeleteKey kind: a single
 * layer, a fixed layer, a group, a lone graphic, a graphic within a group, or a mixed selection.
 * Layer deletion asks for confirmation first. The IDs are then passed to the handler registered
 * for that kind. Afterwards the tree node is removed, the current node is reset, change
 * notifications are raised and the selection is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Windows;
using GalvaVan.Dictionary;
using GalvaVan.Common;
using System.Windows.Input;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    public class ObjectManagerDeleteCommand : ExecutorCommand, ICommand
    {
        public ObjectManagerDeleteCommand() : base(Key.Delete, ModifierKeys.None) { }
        public override void OnCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
            // The routed check reuses the ICommand check, so both paths apply the same rule and
            // update the delete control.
            e.CanExecute = CanExecute(null);
        }
        public override void OnExecute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            this.Execute(null);
        }
        public bool CanExecute(object parameter)
        {
            List<DesignObjectTreeNode> selectedNodes = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            bool canexecute = true;
            if (selectedNodes.Count == 0)
            {
                canexecute = false;
            }
            else if (!ObjectManagerUtility.IsPrepareDeleteAllow(CreateIDs()))
            {
                canexecute = false;
            }
            ObjectManagerUtility.SetDeleteEnable(canexecute);
            return canexecute;
        }

        public event EventHandler CanExecuteChanged;
        #region ICommand Members

        public void Execute(object parameter)
        {
            int key = CreateKey();
            // Only a single-kind selection of flexible layers asks for confirmation. Cancel
            // returns before any undo or delete work.
            if (key == (int)DeleteKey.LAYER)
            {
                // The warning text comes from the "DeleteLayer" entry of the WarningMessage string
                // table.
                string message=new StringTableHolder("WarningMessage").Where(y=>y.Key== "DeleteLayer").First().Value;
                MessageBoxResult w = ShowMessageUtility.ShowWarningMessage(message, "",MessageBoxButton.OKCancel, null);
                if (w == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            // Called before the handler runs, so it happens before any document change.
            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();
            // Each DeleteKey value needs its own handler. Every handler receives the same ID list
            // built from the selected nodes.
            ObjectManagerExcuteDeleteDictionary.Instance[key](CreateIDs());
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.DeleteNode();
            // A deleted layer may be the one new shapes were going to: they go to the first again.
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.InitilizeCurrentNode();
            MasterDesignDataModel.GetInstance().SendPropertyChanged(new string[] { "ShapesDocument","GroupDocument" });
            MasterDesignViewModel.GetInstance().ClearSelectedDocument();
            ObjectManagerUtility.ChangeDesignContextBar();
        }
        #endregion
        /// <summary>
        /// Node IDs in the same order as the selection list.
        /// </summary>
        private List<int> CreateIDs()
        {
            List<DesignObjectTreeNode> selectedNodes = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            List<int> list = new List<int>();
            foreach (var item in selectedNodes)
            {
                list.Add(item.ID);
            }
            return list;
        }
        private int CreateKey()
        {
            List<int> list = CreateIDs();
            // Each selected ID is mapped to the design elements whose PropertyId equals it, and
            // those elements are grouped by element name. For example, two FlexibleLayer nodes
            // give one group, "FlexibleLayer", while a layer plus a group give two groups.
            var w = list.SelectMany(z => MasterDesignDataModel.GetInstance().DesignDocument.Where(q => XElementUtility.XParserInt(q, "PropertyId") == z)).GroupBy(o => o.Name.LocalName);
            // One group means every matched element shares one element name. Two or more groups,
            // or IDs that match no element at all (zero groups), fall through to MULTI.
            if (w.Count()==1)
            {

                if (w.First().Key == "FlexibleLayer")
                {
                    return (int)DeleteKey.LAYER;
                }
                if (w.First().Key == "FixedLayer")
                {
                    return (int)DeleteKey.FIXEDLAYER;
                }
                if (w.First().Key == "Group")
                {
                    return (int)DeleteKey.GROUP;
                }
                else
                {
                    // Only the first matched graphic is checked. Its Group organizer lists graphic
                    // IDs as int elements under Graphics; a single entry means the graphic is
                    // alone in its group (GRAPHIC), more entries give GRAPHICGROUP.
                    var graphics = XElementUtility.GetOrgnaizer("Group", "Graphics", (XElementUtility.GetAttribute(w.First().First(), "PropertyId")));
                    if (graphics.Elements("Graphics").First().Elements("int").Count() == 1)
                    {
                        return (int)DeleteKey.GRAPHIC;
                    }
                    return (int)DeleteKey.GRAPHICGROUP;
                }
            }
            return (int)DeleteKey.MULTI;
        }
    }
    
}
