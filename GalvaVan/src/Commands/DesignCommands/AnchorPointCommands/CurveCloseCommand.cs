/*
 * Closes every open path that owns a selected anchor on the first selected curve graphic, recorded
 * as one undo step. CanExecute is re-queried when SelectAnchorList changes, and it needs both
 * AnchorPointsUtility.IsOpenCloseCanExecute and at least one selected anchor whose path is not yet
 * closed. Execute treats each anchor's parent element as its path. If the path's first and last
 * anchors share a position, only the IsClosed attribute is set; otherwise CloseAnchorPoint closes
 * it.
 */
#region NAMESPACE

using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Specialized;
using System.Collections.ObjectModel;

using GalvaVan.Utilities;
using GalvaVan.Graphic;
using GalvaVan.Adorners;

#endregion

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    public class CurveCloseCommand : ICommand
    {
        #region EVENT

        public event EventHandler CanExecuteChanged;

        #endregion

        #region CONSTRUCTOR

        public CurveCloseCommand()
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

            if (AnchorPointsUtility.IsOpenCloseCanExecute() == false)
            {
                return result;
            }

            // One selected anchor on an open path is enough to enable the command.
            var count = (from x in SelectorUtility.Instance.GetCurveGraphic(0).selectAnchor
                              where AnchorPointsUtility.IsClosedCurve(x.DataContext as System.Xml.Linq.XElement) == false
                              select x).Count();

            if (count > 0)
            {
                result = true;
            }
            return result;
        }
        public void Execute(object parameter)
        {
            CurveGraphic curveGraphic = SelectorUtility.Instance.GetCurveGraphic(0);

            if (curveGraphic == null || curveGraphic.adorner as CurveAdorner == null)
            {
                MessageBox.Show("CurveCloseCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }

            //for default Undo, Redo System
            ViewModel.MasterDesignDataModel.GetInstance().SetPreviousDocument();

            ObservableCollection<GalvaVan.Graphic.AnchorPoints> list = new ObservableCollection<GalvaVan.Graphic.AnchorPoints>(curveGraphic.selectAnchor);

            (curveGraphic.adorner as CurveAdorner).ClearSelectAnchor();


            System.Xml.Linq.XElement xAnchor;
            Point open;
            Point close;

            foreach (var anchor in list)
            {
                xAnchor = anchor.DataContext as System.Xml.Linq.XElement;

                if (AnchorPointsUtility.IsClosedCurve(xAnchor) == false)
                {
                    // The positions must be exactly equal; for example, (10,5) and (10,5.0001)
                    // differ, so CloseAnchorPoint is called instead of only setting the flag.
                    open = XElementUtility.GetXElementTopLeft(xAnchor.Parent.FirstNode as System.Xml.Linq.XElement);
                    close = XElementUtility.GetXElementTopLeft(xAnchor.Parent.LastNode as System.Xml.Linq.XElement);

                    if (open.X == close.X && open.Y == close.Y)
                    {
                        XElementUtility.SetAttribute(xAnchor.Parent.Attribute("IsClosed") , "true");
                    }
                    else
                    {
                        AnchorPointsUtility.CloseAnchorPoint(curveGraphic, xAnchor.Parent, false);
                    }

                    (curveGraphic.adorner as CurveAdorner).SelectAnchor(xAnchor);
                }
            }

            // Unlike the handle commands, only re-rendering follows, with no UpdateTarget or
            // SetGeometryBounds call.
            curveGraphic.GenerateGraphicRender();

            list.Clear();


            // The transition closes the undo step opened by SetPreviousDocument, so all paths
            // closed in this run revert together.
            ViewModel.MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }
        #endregion
    }
}
