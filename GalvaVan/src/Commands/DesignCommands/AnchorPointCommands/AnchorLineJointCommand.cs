/*
 * Joins the anchor points selected on the currently selected curve. Each change to the static list
 * of selected anchors raises CanExecuteChanged, and CanExecute defers to AnchorPointsUtility.
 * Execute takes a previous-document snapshot, then picks one of two paths. If exactly two anchors
 * are selected and both are AnchorPoints children of the first anchor's parent element, it closes
 * that path. Otherwise it creates a joint. Either way it clears the anchor selection, updates the
 * graphic and calls TransitionUndoRedoList, so the change forms one undo step.
 */
using System;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.ViewModel;
using System.Windows;
using GalvaVan.Utilities;
using GalvaVan.Adorners;
using System.Collections.Specialized;
using System.Linq;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    public class AnchorLineJointCommand : ICommand
    {
        public AnchorLineJointCommand()
        {
            // Bound controls re-query CanExecute whenever anchors are selected or deselected.
            CurveGraphic.SelectAnchorList.CollectionChanged += new NotifyCollectionChangedEventHandler(SelectAnchorList_CollectionChanged);
        }

        void SelectAnchorList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler CanExecuteChanged;

        #region ICommand メンバ

        public bool CanExecute(object parameter)
        {
            return AnchorPointsUtility.IsJointCanExecute();
        }

        public void Execute(object parameter)
        {
            // Only the first selected item is used. If it is not a CurveGraphic, a message is
            // shown and nothing changes.
            CurveGraphic curveGraphic = GalvaVan.Utilities.SelectorUtility.Instance.SelectedItems[0] as CurveGraphic;
            if (curveGraphic == null)
            {
                MessageBox.Show("AnchorLineJointCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }
            if (curveGraphic.adorner == null) return;

            // The snapshot is taken before any XML changes, so the final TransitionUndoRedoList
            // call can record this command as a single step.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            XElement point = CurveGraphic.SelectAnchorList[0].DataContext as XElement;
            // The anchor's XML element must be attached to a parent, because the parent is the
            // AnchorPoints list checked next.
            if (!XElementUtility.IsExistParent(point))
            {
                return;
            }
            XElement anchorsdocument = point.Parent;
            // Both selected anchors must be direct AnchorPoints children of the same parent. Two
            // anchors from one path close it; an anchor from another path, or any other count,
            // leads to CreateJoint.
            if (CurveGraphic.SelectAnchorList.Count == 2
                && anchorsdocument.Elements(ANCHORS).Contains(CurveGraphic.SelectAnchorList[0].DataContext as XElement)
                && anchorsdocument.Elements(ANCHORS).Contains(CurveGraphic.SelectAnchorList[1].DataContext as XElement))
            {
                (curveGraphic.adorner as CurveAdorner).ClearSelectAnchor();
                AnchorPointsUtility.CloseAnchorPoint(curveGraphic, anchorsdocument, false);
            }
            else
            {
                AnchorPointsUtility.CreateJoint(curveGraphic, curveGraphic.adorner as CurveAdorner, 0, 0, false);
            }
            // The selection is cleared before UpdateGraphic, so the redrawn curve shows no
            // selected anchors.
            CurveGraphic.SelectAnchorList.Clear();
            AnchorPointsUtility.UpdateGraphic(curveGraphic);
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }
        /// <summary>
        /// The element name used to collect anchor children under a path's parent element.
        /// </summary>
        static string ANCHORS = "AnchorPoints";
        #endregion
    }
}
