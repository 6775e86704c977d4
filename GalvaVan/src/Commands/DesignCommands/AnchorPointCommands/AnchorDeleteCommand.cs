/*
 * Deletes the anchors in the static CurveGraphic.SelectAnchorList from the first selected
 * CurveGraphic, then tidies the curve XML. CanExecute depends only on that list, and the
 * constructor listens to its changes to raise CanExecuteChanged. Execute removes each anchor from
 * graphic.AnchorList and from the XML tree. DeleteCurves then drops sub-curves that are left with
 * fewer than two anchors, or with two anchors at the same position, and gives the remaining closed
 * sub-curves an end anchor. If fewer than two anchors remain under the root, the whole graphic is
 * deleted; otherwise the selection is cleared and the graphic is refreshed.
 */
using System;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using System.Collections.Generic;
using System.Linq;


namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    /// <summary>
    /// Used for remove anchor point commands
    /// </summary>
    public class AnchorDeleteCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;
        string CURVES = "Curves";
        string ANCHORS = "AnchorPoints";
        public AnchorDeleteCommand()
        {
            // Every add, remove or clear on the shared selection list raises CanExecuteChanged, so
            // bound controls ask CanExecute again.
            CurveGraphic.SelectAnchorList.CollectionChanged += this.SelectAnchorList_CollectionChanged;
        }
        private void SelectAnchorList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public bool CanExecute(object parameter)
        {
            var result = false;
            if (CurveGraphic.SelectAnchorList.Count > 0)
            {
                result = true;
            }
            return result;
        }
        public void Execute(object parameter)
        {
            // Indexing [0] needs at least one selected item; a selection that is not a
            // CurveGraphic gives null and ends the command.
            var graphic = SelectorUtility.Instance.SelectedItems[0] as CurveGraphic;
            if ( graphic == null || CurveGraphic.SelectAnchorList.Count <1)
            {
                return;
            }
            ViewModel.MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();
            graphic.RemoveTargetAnchor();
            // The grandparent of the first selected anchor is used as the root for every selected
            // anchor, so all of them are expected to belong to that curve.
            var xElement = CurveGraphic.SelectAnchorList[0].DataContext as XElement;
            // RemoveTargetAnchor has already run when this check returns early.
            if (!XElementUtility.IsExistParent(xElement) || !XElementUtility.IsExistParentParent(xElement))
            {
                return;
            }
            var curve = xElement.Parent.Parent;
            for (int i = 0; i < CurveGraphic.SelectAnchorList.Count; i++)
            {
                var anchor = CurveGraphic.SelectAnchorList[i].DataContext as XElement;
                graphic.AnchorList.Remove(anchor);
                // XNode.Remove throws when the node has no parent, so anchors that are already
                // detached are skipped.
                if(anchor.Parent !=null)
                {
                    anchor.Remove();
                }
            }
            DeleteCurves(curve, graphic);
            // Descendants counts anchors at any depth across all remaining sub-curves; one anchor
            // left in total deletes the graphic.
            if ((from item in curve.Descendants(ANCHORS) select item).Count() < 2)
            {
                DeleteCurveGraphic();
            }
            else
            {
                // Clearing the selection also raises CanExecuteChanged through the handler above.
                CurveGraphic.SelectAnchorList.Clear();
                graphic.exp.UpdateTarget();
                graphic.SetGeometryBounds(true);
                graphic.GenerateGraphicRender();
            }
        }

        /// <summary>
        /// Delete whole curve from canvas
        /// </summary>
        private void DeleteCurveGraphic()
        {
            // DeleteObject runs only when a document is selected.
            if (ViewModel.MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1)
            {
                return;
            }
            Commands.DesignCommands.DesignDeleteCommand.DeleteObject();
        }
        private void DeleteAnchorPoints(XElement curve,CurveGraphic graphic)
        {
            // The anchors are copied to a list first, because removing elements while enumerating
            // the lazy Elements() sequence would change it mid-loop.
            List<XElement> table = new List<XElement>();
            foreach (XElement child in curve.Elements(ANCHORS))
            {
                table.Add(child);
            }
            foreach (XElement item in table)
            {
                graphic.AnchorList.Remove(item);
                if (item.Parent!=null)
                {
                    item.Remove();
                }
            }
            table.Clear();
        }
        private void DeleteCurves(XElement root,CurveGraphic graphic)
        {
            // Curves to drop are collected and removed after the loop for the same reason.
            List<XElement> table = new List<XElement>();
            foreach (XElement child in root.Elements(CURVES))
            {
                // A sub-curve with zero or one direct anchor cannot form a segment, so its anchors
                // and the sub-curve itself are removed.
                if((from item in child.Elements(ANCHORS) select item).Count()<2)
                {
                    DeleteAnchorPoints(child, graphic);
                    table.Add(child);
                    continue;
                }
                if((from item in child.Elements(ANCHORS) select item).Count() == 2)
                {
                    // With exactly two anchors at the same position, for example both at (10,10),
                    // the sub-curve has no extent and is removed.
                    var ele = child.Descendants(ANCHORS);
                    var one = ele.ElementAt(0);
                    var two = ele.ElementAt(1);
                    if (XElementUtility.IsSamePositon(one, two))
                    {
                        DeleteAnchorPoints(child, graphic);
                        table.Add(child);
                        continue;
                    }
                }
                // Kept sub-curves, including two-anchor ones at different positions, are checked
                // for a closing end anchor.
                AddEndAnchorElement(child, graphic);
            }
            foreach (XElement child in table)
            {
                if(child.Parent!=null)
                {
                    child.Remove();
                }
            }
            table.Clear();
        }
        /// <summary>
        /// Add end anchor after anchor point remove
        /// </summary>
        private void AddEndAnchorElement(XElement curve,CurveGraphic graphic)
        {
            if (!XElementUtility.XParserBool(curve, "IsClosed"))
            {
                return;
            }
            if ((from item in curve.Elements(ANCHORS) select item).Count() < 2)
            {
                return;
            }
            // FirstNode and LastNode are child nodes of any kind; if either is not an element, or
            // both share a position, no end anchor is added.
            var first = curve.FirstNode as XElement;
            var last = curve.LastNode as XElement;
            if (first == null || last == null || XElementUtility.IsSamePositon(first, last))
            {
                return;
            }
            var end = AnchorPointsUtility.CreateEndAnchor(curve);
            if (end != null && (from item in curve.Elements(ANCHORS) select item).Count() > 1)
            {
                // The end anchor goes into both the XML and AnchorList, so the two stay matched,
                // in the same way the removals above update both.
                curve.Add(end);
                graphic.AnchorList.Add(end);
            }
        }
    }
}
