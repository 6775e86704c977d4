/*
 * Moves the selected anchor point of a curve onto the position of the nearest other anchor of the
 * same curve, as a command whose availability follows the shared anchor selection. The constructor
 * hooks the static CurveGraphic.SelectAnchorList, so each selection change raises
 * CanExecuteChanged and CanExecute is asked again. CanExecute requires
 * AnchorPointsUtility.IsSelectSingleAnchor and rules out some curves holding two or three anchors.
 * Execute takes an undo snapshot, scans the selected curve's AnchorList through IsSnapEnable for
 * the closest point, moves the selected anchor there, redraws the curve and records the undo/redo
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using System.Windows;
using System.Xml.Linq;
using GalvaVan.ViewModel;
using System.Collections.Specialized;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    public class AnchorSnapCommand : ICommand
    {
        /// <summary>
        /// Element names read beneath the anchor's grandparent: its Curves children, and the
        /// AnchorPoints children under those.
        /// </summary>
        string CURVES = "Curves";
        string ANCHORS = "AnchorPoints";

        public AnchorSnapCommand()
        {
            // Subscribes to the static selection list, so adding, removing or resetting selected
            // anchors makes WPF query CanExecute again.
            CurveGraphic.SelectAnchorList.CollectionChanged += new NotifyCollectionChangedEventHandler(SelectAnchorList_CollectionChanged);
        }

        void SelectAnchorList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.CanExecuteChanged(this, new EventArgs());
        }
        /// <summary>
        /// Starts with an empty handler, so the collection handler can raise it without a null
        /// check.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            // Defaults to true: an anchor with no grandparent, or one whose container has other
            // than exactly one Curves child, may snap.
            Boolean isExecute = true;
            //アンカーが選択されていない場合は実行できない
            if (!AnchorPointsUtility.IsSelectSingleAnchor())
                return false;
            // The anchor's XML element is carried as the DataContext of its visual.
            XElement selectAnchorXElement = CurveGraphic.SelectAnchorList[0].DataContext as XElement;

            if (!selectAnchorXElement.IsExistParentParent()) 
                return isExecute;
            XElement curveXElement = selectAnchorXElement.Parent.Parent;
            List<XElement> curveXElements = new List<XElement>(curveXElement.Elements(CURVES));
            // With one Curves child, its anchors are counted. If a curve holds anchors A, B and C,
            // selecting B (both a previous and a next sibling node) gives false, while selecting A
            // gives true because its PreviousNode is null. A two-anchor curve always gives false.
            if (curveXElements.Count == 1)
            {
                List<XElement> anchorPointsXElements = new List<XElement>(curveXElements.Elements(ANCHORS));
                if (anchorPointsXElements.Count == 3 && selectAnchorXElement.PreviousNode != null && selectAnchorXElement.NextNode != null)
                {
                    isExecute = false;
                }
                else if (anchorPointsXElements.Count == 2)
                {
                    isExecute = false;
                }
            }
            return isExecute;
        }

        public void Execute(object parameter)
        {
            // The curve comes from the general selection, the anchors from the static anchor list.
            // Any selected item that is not a CurveGraphic becomes null and is stopped by the
            // check below.
            CurveGraphic curveGraphic = SelectorUtility.Instance.SelectedItems[0] as CurveGraphic;

            if (curveGraphic == null || CurveGraphic.SelectAnchorList.Count < 1)
            {
                System.Windows.MessageBox.Show("AnchorSnapCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }

            // The undo snapshot is taken before any element moves and is paired with
            // TransitionUndoRedoList at the end.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            XElement selectAnchorXElement = CurveGraphic.SelectAnchorList[0].DataContext as XElement;

            // 選択アンカーポイント座標
            Point selectPoint =XElementUtility.GetXElementTopLeft(selectAnchorXElement);
            // 対象アンカーポイント
            XElement previousAnchor = selectAnchorXElement.PreviousNode as XElement;
            // Both neighbours are excluded as targets. The as-casts give null when the sibling
            // node is not an element or does not exist.
            XElement nextAnchor = selectAnchorXElement.NextNode as XElement;
            // 最近位置
            int newIndex = 0;
            Point nearlyPoint = new Point();
            // Called only for a new closest anchor. It stores that anchor's point in nearlyPoint
            // and its AnchorList index in newIndex, and returns the distance, which becomes the
            // new limit.
            Func<Vector, XElement, Point , double> compareFunc = (v, x, p) => 
            { 
                newIndex = curveGraphic.AnchorList.IndexOf(x);
                nearlyPoint = p;
                return v.Length;
            };

            // Starts at the largest double, so the first anchor that passes the filter always
            // becomes the first candidate.
            double limitLength = Double.MaxValue;

            XElement nearlyXElement = null;
            foreach (XElement anchor in curveGraphic.AnchorList)
            {
                if (!IsSnapEnable(anchor, selectAnchorXElement, previousAnchor, nextAnchor)) continue;
                Point nextPoint = XElementUtility.GetXElementTopLeft(anchor);
                // Vector from the selected anchor to the candidate. Selected at (10,10) and
                // candidate at (13,14) give (3,4), so the distance is 5.
                Vector vanish = Point.Subtract(nextPoint, selectPoint);
                // The strict comparison keeps the earlier anchor in AnchorList when two distances
                // are equal.
                if (limitLength > vanish.Length)
                {
					limitLength = compareFunc(vanish, anchor, nextPoint);
					nearlyXElement = anchor;
                }
            }
			// No anchor passed IsSnapEnable, so nothing moves.
			if (nearlyXElement == null) return;
            // アンカーポイントを一番近いアンカーポイントに移動する
            XElementUtility.SetXElementTopLeft(selectAnchorXElement, nearlyPoint.X, nearlyPoint.Y);

            // 選択されているアンカーポイントが2つの場合はダブったアンカーポイントに対しても行う
            if (CurveGraphic.SelectAnchorList.Count == 2)
            {
                // With two selected anchors, the second one is moved to the same point. From here
                // on selectAnchorXElement refers to that second anchor, including in the index
                // comparison below.
                selectAnchorXElement = CurveGraphic.SelectAnchorList[1].DataContext as XElement;
                XElementUtility.SetXElementTopLeft(selectAnchorXElement, nearlyPoint.X, nearlyPoint.Y);
            }

            AnchorPointsUtility.UpdateGraphic(curveGraphic);
            // 前面にするアンカーのインデックスを取得する
            int fillNewIndex = AnchorPointsUtility.GetAnchorIndex(selectAnchorXElement, curveGraphic);
            int fillNearlyIndex = AnchorPointsUtility.GetAnchorIndex(nearlyXElement, curveGraphic);
            // 半分重なったアンカーが選択アンカーポイントの場合は最前面へ移動する
            if (fillNewIndex > fillNearlyIndex)
            {
                curveGraphic.TrasparentFillAnchor(selectAnchorXElement);

            }
            else
            {
                curveGraphic.TrasparentFillAnchor(nearlyXElement);
            }
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }

        /// <summary>
        /// アンカーポイント吸着移動有効判定
        /// </summary>
        /// <param name="xAnchor">移動するアンカーポイント</param>
        /// <param name="xCurrent">現在のアンカーポイント</param>
        /// <param name="xPrev">前のアンカーポイント</param>
        /// <param name="xNext">次のアンカーポイント</param>
        /// <returns>結果</returns>
        private bool IsSnapEnable(XElement xAnchor, XElement xCurrent, XElement xPrev, XElement xNext)
        {
            // An anchor can never snap to itself or to its direct siblings.
            if (xAnchor == xCurrent || xAnchor == xPrev || xAnchor == xNext)
            {
                return false;
            }
            // With more than one anchor selected, only anchors that have both a previous and a
            // next sibling node qualify as targets, so the end anchors of their parent are
            // excluded.
            if (CurveGraphic.SelectAnchorList.Count > 1)
            {
                if (xAnchor.PreviousNode == null || xAnchor.NextNode == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
