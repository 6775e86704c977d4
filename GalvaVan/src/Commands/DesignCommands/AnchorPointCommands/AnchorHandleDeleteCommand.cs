/*
 * Resets the Bezier control points of the selected anchors on the first selected curve graphic to
 * (0,0), hides the matching handles, and records the whole change as one undo step. CanExecute is
 * re-queried whenever the shared static CurveGraphic.SelectAnchorList changes, and the command is
 * enabled only while that list holds at least one anchor. Execute takes an undo snapshot, copies
 * the selection, clears it, and resets each anchor according to which side was selected. It then
 * reselects each anchor and refreshes, re-bounds and re-renders the curve once, before recording
 * the undo transition.
 */
#region NAMESPACE

using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.Adorners;

#endregion

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    public class AnchorHandleDeleteCommand : ICommand
    {
        #region EVENT

        public event EventHandler CanExecuteChanged;

        #endregion

        #region CONSTURCTOR

        /// <summary>
        /// Hooking the static list means CanExecuteChanged fires for any change to anchor
        /// selection, whichever curve caused it.
        /// </summary>
        public AnchorHandleDeleteCommand()
        {
            CurveGraphic.SelectAnchorList.CollectionChanged += SelectAnchorList_CollectionChanged;
        }

        #endregion

        #region FUNCTION

        void SelectAnchorList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        public bool CanExecute(object parameter)
        {
            bool result = false;

            if (CurveGraphic.SelectAnchorList.Count > 0)
            {
                result = true;
            }
            return result;
        }
        public void Execute(object parameter)
        {
            // Only the first selected item is examined; if it is not a CurveGraphic, or its
            // adorner is not a CurveAdorner, a message is shown and the command returns before any
            // undo snapshot is taken.
            GalvaVan.Graphic.CurveGraphic curveGraphic = SelectorUtility.Instance.SelectedItems[0] as GalvaVan.Graphic.CurveGraphic;
            if (curveGraphic == null || curveGraphic.adorner as CurveAdorner == null)
            {
                MessageBox.Show("AnchorHandleDeleteCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }

            //for default Undo, Redo System
            ViewModel.MasterDesignDataModel.GetInstance().SetPreviousDocument();

            // The loop runs over this copy, so it does not depend on the live selection that
            // ClearSelectAnchor and SelectAnchor change below.
            ObservableCollection<GalvaVan.Graphic.AnchorPoints> list = new ObservableCollection<GalvaVan.Graphic.AnchorPoints>(curveGraphic.selectAnchor);

            (curveGraphic.adorner as CurveAdorner).ClearSelectAnchor();

            Point defaultPoint = new Point(0, 0);
            XElement xAnchor;

            int anchorShow;
            bool isClosed;

            foreach (var anchor in list)
            {
                anchorShow = (int)anchor.SelectedShow;
                xAnchor = anchor.DataContext as XElement;
                isClosed = AnchorPointsUtility.IsClosedCurve(xAnchor);

                // A left or both selection resets the control point addressed with true and hides
                // OutHandle.
                if (anchorShow == (int)CurveAdorner.SelectedShowType.LeftBoolean ||
                    anchorShow == (int)CurveAdorner.SelectedShowType.BothBoolean)
                {
                    XElementUtility.SetXCurveControlPoint(xAnchor, true, defaultPoint);
                    (curveGraphic.adorner as CurveAdorner).HandleVisilbe(xAnchor, (int)CurveAdorner.HandleAliasType.OutHandle, Visibility.Hidden);
                }

                // A right or both selection resets the control point addressed with false and
                // hides InCurveHandle; on a closed curve, an anchor with NoneBoolean also takes
                // this branch, so it loses only that one handle.
                if (anchorShow == (int)CurveAdorner.SelectedShowType.RightBoolean ||
                    anchorShow == (int)CurveAdorner.SelectedShowType.BothBoolean
                    || isClosed == true && anchorShow == (int)CurveAdorner.SelectedShowType.NoneBoolean)
                {
                    XElementUtility.SetXCurveControlPoint(xAnchor, false, defaultPoint);
                    (curveGraphic.adorner as CurveAdorner).HandleVisilbe(xAnchor, (int)CurveAdorner.HandleAliasType.InCurveHandle, Visibility.Hidden);
                }

                (curveGraphic.adorner as CurveAdorner).SelectAnchor(xAnchor);
            }

            // Refreshing, re-bounding and re-rendering happen once, after all anchors are edited,
            // rather than once per anchor.
            curveGraphic.exp.UpdateTarget();

            curveGraphic.SetGeometryBounds(true);

            curveGraphic.GenerateGraphicRender();



            // Recording the transition last pairs it with the SetPreviousDocument snapshot taken
            // before any edit, so one undo reverts every anchor.
            ViewModel.MasterDesignDataModel.GetInstance().TransitionUndoRedoList();

            list.Clear();
        }

        #endregion
    }
}
