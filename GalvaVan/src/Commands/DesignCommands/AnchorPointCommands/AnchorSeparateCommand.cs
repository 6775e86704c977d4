/*
 * Cuts a curve at one anchor point. The anchor is either one already selected or a new one
 * inserted on a selected edge. CanExecute is re-evaluated whenever the shared selected-anchor list
 * changes. Execute records the document for undo, resolves the cut anchor and chooses a path from
 * the parent's IsClosed attribute: a closed curve is reopened into one open curve that starts and
 * ends at the anchor, and an open curve is split into two curves that share it. Afterwards the
 * anchor selection is cleared, the graphic redrawn and the undo list advanced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Xml.Linq;
using System.Collections.Specialized;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    //選択したアンカーポイントですべてのエッジ、カーブを分割する
    public class AnchorSeparateCommand : ICommand
    {
        /// <summary>
        /// Element name of the anchor children of a curve element; used to keep the graphic's
        /// AnchorList in step with the XML.
        /// </summary>
        private string ANCHORS = "AnchorPoints";

        #region Constructor
        /// <summary>
        /// The list is static, so every instance of this command is told about anchor selection
        /// changes.
        /// </summary>
        public AnchorSeparateCommand()
        {
            //SelectAnchorListのChanged
            CurveGraphic.SelectAnchorList.CollectionChanged += new NotifyCollectionChangedEventHandler(SelectAnchorList_CollectionChanged);
        }
        #endregion

        #region CollectionChanged
        /// <summary>
        /// Re-raises CanExecuteChanged so bound controls query CanExecute again after the anchor
        /// selection changes.
        /// </summary>
        void SelectAnchorList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region CanExecuteChanged
        public event EventHandler CanExecuteChanged;

        #endregion

        #region CanExecute
        /// <summary>
        /// Returns true only when all of these hold: exactly one item is selected, and its
        /// DataContext is a curve element. In addition, either an edge target exists, or a single
        /// selected anchor is a segment anchor or lies on a closed curve.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            bool flag = false;
            //1つ選択されているか
            if (SelectorUtility.Instance.SelectedItems.Count != 1)
            {
                //選択が0、2つ以上の場合はだめ
                return flag;
            }

            if (!AnchorPointsUtility.IsCurveGraphic(((GalvaVan.Graphic.Graphic)SelectorUtility.Instance.SelectedItems[0]).DataContext as XElement))
            {
                //カーブじゃない
                return flag;
            }

            //エッジチェック
            if (AnchorPointsUtility.GetTargetAnchor(SelectorUtility.Instance.SelectedItems[0] as CurveGraphic) != null)
            {
                //エッジ上に１つ選択があるか
                flag = true;
            }
            else
            {
                //ポイント選択チェック
                if (AnchorPointsUtility.IsSelectSingleAnchor())
                {
                    //対象のポイントがAnchorPointかEdgePointであるか
                    XElement singlePoint = (SelectorUtility.Instance.SelectedItems[0] as CurveGraphic).selectAnchor[0].DataContext as XElement;
                    if (AnchorPointsUtility.IsSegmentAnchor(singlePoint) || AnchorPointsUtility.IsClosedCurve(singlePoint))
                    {
                        flag = true;
                    }
                }
            }

            return flag;
        }
        #endregion


        #region Execute
        public void Execute(object parameter)
        {
            CurveGraphic currentCurve = SelectorUtility.Instance.GetCurveGraphic(0);
            if (currentCurve == null)
            {
                return;
            }
            // Saves the document state before any edit; together with TransitionUndoRedoList at
            // the end it brackets this cut as one undo step.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            //切る対象のAnchotElementを求める(エッジから)
            //これが渡る時は、確定的にCurveが指定されている（CanExecute！）
            XElement singleAnchorElement = null;
            XElement targetAnchor = AnchorPointsUtility.GetTargetAnchor(currentCurve);
            int anchorNo = 0;
            if (targetAnchor != null)
            {

                //分割するかシクルか判断する
                XElement targetEdge = targetAnchor.Element("TargetPoint");
                // Index of the edge's target point. After InsertAnchorPoint adds the new anchor,
                // the entry at this index in AnchorList is taken as the anchor to cut at.
                anchorNo = targetEdge.XParserInt("Index");

                //エッジの分割 IndexNoのXNodeがSingleAnchorElement
                AnchorPointsUtility.InsertAnchorPoint(targetAnchor, currentCurve);

                //選択したアンカー
                singleAnchorElement = currentCurve.AnchorList[anchorNo];
            }
            else
            {
                //ポイント上なら
                if (AnchorPointsUtility.IsSelectSingleAnchor())
                {
                    singleAnchorElement = currentCurve.selectAnchor[0].DataContext as XElement;
                }
                else //エッジ上でもポイント上でもない
                {
                    return;
                }
            }

            //対象のアンカーが選択状態であれば切断する
            if (!singleAnchorElement.IsExistParent())
            {
                // An anchor that is no longer inside a curve element has nothing to cut.
                return;
            }

            XElement singleAnchorParent = singleAnchorElement.Parent;
            // IsClosed on the anchor's parent curve element decides the cut: closed curves are
            // reopened, open ones divided in two.
            bool isClosedCurve = singleAnchorParent.XParserBool("IsClosed");

            //対象のカーブが閉じているか否か
            if (isClosedCurve)
            {
                SeparateCurve(singleAnchorElement, currentCurve);
            }
            else
            {
                //ElementでCurveを選んでいるか
                DivideCurves(singleAnchorElement, currentCurve);
            }

            //選択解除
            foreach (AnchorPoints eachAP in currentCurve.selectAnchor)
            {
                // Clears each highlight before the list is emptied, since after Clear the anchors
                // can no longer be reached through it.
                eachAP.SelectedShow = AnchorPoints.ShowMode.None;
            }
            currentCurve.selectAnchor.Clear();

            //編集後のcurveを描画する
            AnchorPointsUtility.UpdateGraphic(currentCurve);
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }
        #endregion

        #region Method
		
        //create two curve
        private void SeparateCurve(XElement anchor, CurveGraphic graphic)
        {
            // Needs both the curve element and its container, because the rebuilt curve replaces
            // the old one inside that container.
            if (!anchor.IsExistParent() || !anchor.IsExistParentParent())
                return;

            XElement parentAnchor = anchor.Parent;
            XElement parentCurve = parentAnchor.Parent;
            XElement newCurve = AnchorPointsUtility.CreateCurveElement(anchor.Parent, false);

            //クローズ確認
            parentAnchor.Attribute("IsClosed").SetAttribute(false);

            // remove closed point
            bool isStartIsEnd = (anchor.Parent.FirstNode as XElement).IsSamePositon(anchor.Parent.LastNode as XElement);

            // single anchor or startIsEnd closed curve error disclosion
            if (anchor.PreviousNode == null || anchor.NextNode == null)
            {
                // When the cut anchor is the first or last node and the curve's ends coincide, no
                // new curve is built.
                if (isStartIsEnd)
                {
                    return;
                }
            }

            // These queries are lazy. They run when passed to Add below, while the anchor is still
            // in the old curve, and XContainer.Add copies nodes that already have a parent.
            var preNodes = anchor.NodesBeforeSelf();
            var nextNodes = anchor.NodesAfterSelf();

            // The new curve opens with an edge element built at the cut anchor with flag true and
            // closes with one built with flag false.
            XElement dispose = AnchorPointsUtility.CreateEdgeElement(anchor, true);

            //add anchor and remove closed point
            newCurve.Add(dispose);
            // Example: for nodes A B C D A', where A' sits at A's position, cutting at C gives C,
            // D, A, B, C. These are the nodes after C without the duplicate end A', followed by
            // the nodes before C.
            newCurve.Add(nextNodes);
            if (isStartIsEnd)
            {
                // Drops the copied duplicate closing point so it does not end up in the middle of
                // the reopened curve.
                newCurve.LastNode.Remove();
            }

            //add dispose(twist) path
            newCurve.Add(preNodes);
            dispose = AnchorPointsUtility.CreateEdgeElement(anchor, false);
            newCurve.Add(dispose);

            //Remove Anchors in Start and End
            foreach (XElement eachAp in parentAnchor.Elements(ANCHORS))
            {
                // Old anchors are removed from AnchorList while they are still children; after
                // RemoveNodes this loop would find none.
                graphic.AnchorList.Remove(eachAp);
            }

            //Remove old Parent Curve in Anchor Point List
            parentAnchor.RemoveNodes();
            // The old curve element is detached from its container and replaced by the new one
            // added below.
            parentAnchor.Remove();

            //edit End
            parentCurve.Add(newCurve);

            //Add Anchors in Start and End
            foreach (XElement eachAp in newCurve.Elements(ANCHORS))
            {
                // Registers the copied anchor elements, which are distinct objects from the ones
                // just removed.
                graphic.AnchorList.Add(eachAp);
            }
        }

        //split into two Polygons
        private void DivideCurves(XElement anchor, CurveGraphic graphic)
        {
            // Builds two curves. Example: for nodes A B C D cut at B, the forward curve holds A
            // and then an end edge at B. The backward curve holds a start edge at B and then C and
            // D.
            if (!anchor.IsExistParent() || !anchor.IsExistParentParent())
                return;

            XElement parentAnchorElement = anchor.Parent;
            XElement parentCurveElement = parentAnchorElement.Parent;

            // Both builders copy nodes from the old curve, so they must run before that curve is
            // emptied at the end of this method.
            XElement forwordCurve = CreateForwordCurve(anchor);
            XElement backwordCurve = CreateBackwordCurve(anchor);

            // Both new curves are added to the container before the old one is removed.
            if (forwordCurve != null) { parentCurveElement.Add(forwordCurve); }
            if (backwordCurve != null) { parentCurveElement.Add(backwordCurve); }

            //Remove Anchors
            foreach (XElement eachAp in parentAnchorElement.Elements(ANCHORS))
            {
                // Old anchors leave AnchorList before RemoveNodes, and the copies in the new
                // curves are registered in their place.
                graphic.AnchorList.Remove(eachAp);
            }
            //Add Anchors
            foreach (XElement eachAp in forwordCurve.Elements(ANCHORS))
            {
                graphic.AnchorList.Add(eachAp);
            }
            foreach (XElement eachAp in backwordCurve.Elements(ANCHORS))
            {
                graphic.AnchorList.Add(eachAp);
            }

            parentAnchorElement.RemoveNodes();
            parentAnchorElement.Remove();

        }

        //Create Forword Curve
        private XElement CreateForwordCurve(XElement anchor)
        {
            // Returns null only for an anchor without a parent, which DivideCurves has already
            // excluded.
            if (!anchor.IsExistParent())
                return null;

            XElement forwordCurve = AnchorPointsUtility.CreateCurveElement(anchor.Parent, false);
            var prevAnchors = anchor.NodesBeforeSelf();
            //couple->fork  end
            XElement dispose = AnchorPointsUtility.CreateEdgeElement(anchor, false);
            forwordCurve.Add(prevAnchors);
            forwordCurve.Add(dispose);
            return forwordCurve;
        }

        //Create backword Curve
        private XElement CreateBackwordCurve(XElement anchor)
        {
            // Mirror of CreateForwordCurve: it takes the nodes after the anchor and puts the edge
            // element first.
            if (!anchor.IsExistParent())
                return null;

            XElement backwordCurve = AnchorPointsUtility.CreateCurveElement(anchor.Parent, false);
            var nextAnchors = anchor.NodesAfterSelf();
            //fork->twist  start
            XElement dispose = AnchorPointsUtility.CreateEdgeElement(anchor, true);
            backwordCurve.Add(dispose);
            backwordCurve.Add(nextAnchors);
            return backwordCurve;
        }


        #endregion
    }
}
