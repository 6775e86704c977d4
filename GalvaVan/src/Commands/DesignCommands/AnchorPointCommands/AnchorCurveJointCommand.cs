/*
 * Joins anchor points of the curve that is selected first. Each instance listens to the static
 * selected-anchor list and raises CanExecuteChanged when that list changes, while the enable test
 * itself is left to AnchorPointsUtility. Execute records the current document for undo and then
 * takes one of two paths. When exactly two anchors of one shape are selected it closes the curve;
 * otherwise it creates a joint. Either way it then clears the anchor selection, redraws the curve
 * and updates the undo and redo state.
 */
using GalvaVan.Adorners;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Utilities;
using GalvaVan.Graphic;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    public class AnchorCurveJointCommand : ICommand
    {
        public AnchorCurveJointCommand()
        {
            // The static list keeps a reference to this instance through the handler for as long
            // as the list lives.
            CurveGraphic.SelectAnchorList.CollectionChanged += new NotifyCollectionChangedEventHandler(this.SelectAnchorList_CollectionChanged);
        }

        private void SelectAnchorList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised only while a button listens, as the other anchor commands do.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return AnchorPointsUtility.IsJointCanExecute();
        }
        
        public void Execute(object parameter)
        {
            // Only the first selected item is used; if it is not a CurveGraphic a message is shown
            // and nothing changes.
            CurveGraphic curveGraphic = SelectorUtility.Instance.SelectedItems[0] as CurveGraphic;
            if (curveGraphic == null)
            {
                MessageBox.Show("AnchorCurveJointCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }
            if (curveGraphic.adorner == null)
            {
                return;
            }

            XElement anchor = CurveGraphic.SelectAnchorList[0].DataContext as XElement;
            if (!XElementUtility.IsExistParent(anchor))
            {
                return;
            }
            
            XElement parentShape = anchor.Parent;

            // アンドゥリドゥ登録
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            // Both anchors must be AnchorPoints children of the first anchor's parent; one anchor,
            // three anchors, or anchors of different shapes take the joint path instead.
            if (CurveGraphic.SelectAnchorList.Count == 2 &&
                    parentShape.Elements(ANCHORS).Contains(CurveGraphic.SelectAnchorList[0].DataContext as XElement) &&
                    parentShape.Elements(ANCHORS).Contains(CurveGraphic.SelectAnchorList[1].DataContext as XElement))
            {                                
                (curveGraphic.adorner as CurveAdorner).ClearSelectAnchor();
                AnchorPointsUtility.CloseAnchorPoint(curveGraphic, parentShape, true);
            }
            else
            {
                // ジョイント作成(IsCurveCreating = true)
                AnchorPointsUtility.CreateJoint(curveGraphic, curveGraphic.adorner as CurveAdorner, 0, 0, true);
            }
            
            CurveGraphic.SelectAnchorList.Clear();
            AnchorPointsUtility.UpdateGraphic(curveGraphic);
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();  // アンドゥ、リドゥ状態の変更
            return;
        }
        private static string ANCHORS = "AnchorPoints";
    }
}
