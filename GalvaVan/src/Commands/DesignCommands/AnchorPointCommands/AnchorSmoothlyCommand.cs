/*
 * Makes the selected anchors of the first selected curve smooth by deriving Bezier control points
 * from their neighbouring anchors, recorded as one undo step. As with the other anchor commands,
 * CanExecute follows the static SelectAnchorList and needs at least one selected anchor. Execute
 * chooses a helper from the anchor's position among its sibling elements. An interior anchor gets
 * mirrored handles on both sides, the first anchor gets only the control point addressed with
 * false, and the last gets only the one addressed with true. On a closed curve, the missing
 * neighbour of an end anchor is taken from the other end of the list.
 */
#region NAMESPACE

using System;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using GalvaVan.Utilities;
using GalvaVan.Graphic;
using GalvaVan.Adorners;

#endregion

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    public class AnchorSmoothlyCommand : ICommand
    {
        #region EVENT

        public event EventHandler CanExecuteChanged;

        #endregion

        #region CONSTRUCTOR

        public AnchorSmoothlyCommand()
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
            GalvaVan.Graphic.CurveGraphic curveGraphic = SelectorUtility.Instance.SelectedItems[0] as GalvaVan.Graphic.CurveGraphic;
            if (curveGraphic == null || curveGraphic.adorner as CurveAdorner == null)
            {
                MessageBox.Show("AnchorSmoothlyCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }

            //for default Undo, Redo System
            ViewModel.MasterDesignDataModel.GetInstance().SetPreviousDocument();

            ObservableCollection<GalvaVan.Graphic.AnchorPoints> list = new ObservableCollection<GalvaVan.Graphic.AnchorPoints>(curveGraphic.selectAnchor);

            (curveGraphic.adorner as CurveAdorner).ClearSelectAnchor();

            int handleType = 0; //0: both, 1 : right, 2 : left

            XElement xAnchor = null;
            XElement xPrev;
            XElement xNext;
            bool isClosed;
            Point topLeft;

            foreach (var anchor in list)
            {
                xAnchor = anchor.DataContext as XElement;
                isClosed = AnchorPointsUtility.IsClosedCurve(xAnchor);

                topLeft = XElementUtility.GetXElementTopLeft(xAnchor);

                xPrev = xAnchor.PreviousNode as XElement;
                xNext = xAnchor.NextNode as XElement;


                // Neighbours are the adjacent sibling XML nodes, and a sibling that is not an
                // XElement counts as absent; an anchor with both neighbours gets handleType 0,
                // which shows both handles.
                if (xPrev != null && xNext != null)
                {
                    CreateSegmentHandle(xAnchor, xPrev, xNext);

                    handleType = 0;
                }
                else if (xPrev == null && xNext != null)
                {
                    CreateStartSegmentHandle(xAnchor, xNext , isClosed);

                    handleType = 2;
                }
                else if (xPrev != null && xNext == null)
                {
                    CreateEndSegmentHandle(xAnchor, xPrev , isClosed);

                    handleType = 1;
                }
                else
                {
                    // An anchor with no element sibling on either side has nothing to derive a
                    // handle from, so it is neither marked IsRelate nor reselected.
                    continue;
                }

                // Only anchors that just received a handle reach this line.
                XElementUtility.SetAttribute(xAnchor.Attribute("IsRelate"), true);


                (curveGraphic.adorner as CurveAdorner).SelectAnchor(xAnchor);
                (curveGraphic.adorner as CurveAdorner).HandleVisilbe(xAnchor, handleType, Visibility.Visible);
            }

            curveGraphic.exp.UpdateTarget();

            curveGraphic.SetGeometryBounds(true);

            curveGraphic.GenerateGraphicRender();

            list.Clear();

            // The transition is recorded after rendering, pairing it with the SetPreviousDocument
            // snapshot taken before the edits.
            ViewModel.MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }

        private void CreateSegmentHandle(XElement xAnchor, XElement xPrev, XElement xNext)
        {
            Point prev = XElementUtility.GetXElementTopLeft(xPrev);
            Point next = XElementUtility.GetXElementTopLeft(xNext);
            // HandleP works only from the previous and next anchor positions; the anchor's own
            // position does not enter the result, which is stored on the side addressed with true.
            Point right = Utilities.BezierUtilty.HandleP(prev, next);

            XElementUtility.SetXCurveControlPoint(xAnchor, true, right);

            // Offsetting by minus twice each coordinate negates the vector, for example (3,-1)
            // becomes (3-6, -1+2) = (-3,1), so the opposite handle is its exact mirror.
            right.Offset(-2 * right.X, -2 * right.Y);

            XElementUtility.SetXCurveControlPoint(xAnchor, false, right);
        }

        private void CreateStartSegmentHandle(XElement xAnchor, XElement xNext, bool isClose)
        {
            XElement prevNode;

            if (isClose)
            {
                // On a closed curve, the previous neighbour is the element before the parent's
                // last node, not the last node itself; on an open curve, or with too few nodes,
                // the anchor's own position is used.
                var lastNode = xAnchor.Parent.LastNode as XElement;
                if (lastNode != null && lastNode.PreviousNode != null)
                {
                    prevNode = lastNode.PreviousNode as XElement;
                }
                else
                {
                    prevNode = xAnchor;
                }
            }
            else
            {
                prevNode = xAnchor;

            }


            Point prev = XElementUtility.GetXElementTopLeft(prevNode);
            Point next = XElementUtility.GetXElementTopLeft(xNext);

            // The arguments are swapped relative to CreateSegmentHandle, so the result points the
            // other way, and only the false side is set.
            Point left = Utilities.BezierUtilty.HandleP(next, prev);

            XElementUtility.SetXCurveControlPoint(xAnchor, false, left);
        }

        private void CreateEndSegmentHandle(XElement xAnchor, XElement xPrev, bool isClose)
        {
            XElement nextNode;


            if (isClose)
            {
                // This mirrors the start case: on a closed curve the next neighbour is the element
                // after the parent's first node.
                var firstNode = xAnchor.Parent.FirstNode as XElement;
                if (firstNode != null && firstNode.NextNode != null)
                {
                    nextNode = firstNode.NextNode as XElement;
                }
                else
                {
                    nextNode = xAnchor;
                }
            }
            else
            {
                nextNode = xAnchor;
            }




            Point prev = XElementUtility.GetXElementTopLeft(xPrev);
            Point next = XElementUtility.GetXElementTopLeft(nextNode);

            // The argument order matches the interior case, and only the true side is set.
            Point right = Utilities.BezierUtilty.HandleP(prev, next);

            XElementUtility.SetXCurveControlPoint(xAnchor, true, right);

        }

        #endregion 
    }
}
