/*
 * Groups the object-manager selection under the group that holds the first selected node, on
 * Ctrl+G. OnCanExecute enables it only for two or more selected nodes, none with a State below 3,
 * and passes that result to ObjectManagerUtility.SetGroupEnable. OnExecute takes each other node's
 * group out of its flexible layer and takes the node out of that group, then adds the node to the
 * first node's group. It then renames that group, refreshes the object-manager tree and fits the
 * group's boundary to its members. Every step reads and writes the shared MasterDesignDataModel
 * design document, so later steps query it again after earlier steps change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Input;
using GalvaVan.ViewModel;
using GalvaVan.Common;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;
using GalvaVan.Dictionary;
using GalvaVan.Collections;
using System.Collections.ObjectModel;
using System.Windows;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    public  class ObjectManagerGroupCommand : ExecutorCommand
    {
        /// <summary>
        /// Ctrl+G is the key gesture handed to ExecutorCommand for this command.
        /// </summary>
        public ObjectManagerGroupCommand() :
            base(Key.G, ModifierKeys.Control)
        {

        }

        #region Get Param
        /// <summary>
        /// Callers read the PropertyId of the element returned here as the id of the group that
        /// holds the graphic with this id. OnExecute uses it both for the first node's target group
        /// and for each other node's current group.
        /// </summary>
        private XElement GetRelation(string id)
        {
            return XElementUtility.GetOrgnaizer("Group", "Graphics", id);
        }
        #endregion


        /// <summary>
        /// Produces the number handed to GroupTool.DeterminName. It collects the names of Group
        /// elements other than id that hold more than one Graphics int, and
        /// RegexUtility.MaxIncrement works over them. With no such names the result stays 1. Groups
        /// with a single member are left out, so they never affect the number.
        /// </summary>
        private int ExactGroupCount(int id)
        {
            int resValue = 1;
            List<XElement> designDocuments = new List<XElement>(from x in MasterDesignDataModel.GetInstance().DesignDocument
                                                                where x.Name.LocalName == "Group" && int.Parse(XElementUtility.GetXElemnetPropertyId(x)) != id
                                                                select x);

            List<string> names = new List<string>();
            foreach (XElement xml in designDocuments)
            {
                if (xml.GetElements<int>(x => int.Parse(x.Value), "Graphics", "int").Count() > 1)
                    names.Add(XElementUtility.GetAttribute(xml, "Name"));
            }

            if (names.Count() > 0)
            {
                // The lookbehind takes only the digits right after "Group", e.g. 12 from
                // "Group12". A name without that prefix gives no match.
                string expr = "(?<=Group)\\d+";
				resValue = RegexUtility.MaxIncrement(expr, names);
            }

			return resValue;
        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var rets = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            // Fewer than two selected nodes leaves nothing to group. Every branch passes the
            // enable state to the object manager before returning.
            if (rets.Count() < 2)
            {
                e.CanExecute = false;
                ObjectManagerUtility.SetGroupEnable(e.CanExecute);
                return;
            }
            
            // Any selected node with a State below 3 blocks grouping.
            var q = from x in rets
                    where x.State < 3
                    select x;

            if (q.Count() > 0)
            {
                e.CanExecute = false;
                ObjectManagerUtility.SetGroupEnable(e.CanExecute);
                return;
            }

            e.CanExecute = true;
            ObjectManagerUtility.SetGroupEnable(e.CanExecute);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var selectedItems = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            // The first selected node decides the target: the group that now holds it becomes the
            // parent that every other node moves into.
            int parentGroupid = XElementUtility.XParserInt(GetRelation(selectedItems.First().ID.ToString()), "PropertyId");

            var childItems = new List<int>();

            for (int i = 1; i < selectedItems.Count; i++ )
            {
                childItems.Add(selectedItems[i].ID);
            }

            List<XElement> shapes = new List<XElement>(from x in MasterDesignDataModel.GetInstance().DesignDocument
                                                       where x.Name.LocalName == "FlexibleLayer"
                                                       select x);

            XElement item;
            XElement orgainizerFlexibleLayerXElement;
            // First pass, for every node but the first: find its current group, then the
            // FlexibleLayer whose Groups list that group's PropertyId, and have
            // FlexibleLayerTool.DeleteId take the group id out of that layer. This pass must run
            // before the second, because GetRelation finds the group through the node's
            // membership, which the second pass removes.
            foreach (DesignObjectTreeNode node in selectedItems)
            {
                if (selectedItems.First() != node)
                {
                    item = XElementUtility.GetOrgnaizer("Group", "Graphics", node.ID.ToString());
                    orgainizerFlexibleLayerXElement = XElementUtility.GetOrgnaizer("FlexibleLayer", "Groups", 
                        XElementUtility.GetAttribute(item, "PropertyId"));
                    FlexibleLayerTool.DeleteId(shapes, XElementUtility.XParserInt(orgainizerFlexibleLayerXElement,
                        "PropertyId"), XElementUtility.XParserInt(GetRelation(node.ID.ToString()),
                        "PropertyId"));
                }
            }

            List<XElement> groups = new List<XElement>(from x in MasterDesignDataModel.GetInstance().DesignDocument
                                                       where x.Name.LocalName == "Group"
                                                       select x);

            int currentParentGroupId;
            // Second pass: take each node out of its current group, and remove from the design
            // document the first element GroupTool.GetFunc returns for that group id. GetRelation
            // is read before DeleteId for the same reason as above.
            foreach (DesignObjectTreeNode node in selectedItems)
            {
                if (selectedItems.First() != node)
                {
                    currentParentGroupId = XElementUtility.XParserInt(GetRelation(node.ID.ToString()), "PropertyId");
                    GroupTool.DeleteId(groups, currentParentGroupId, node.ID);
                    MasterDesignDataModel.GetInstance().DesignDocument.SimpleRemove(GroupTool.GetFunc(groups, currentParentGroupId).First());
                }
            }

            // The Group list is queried again because the second pass removed elements from the
            // document.
            groups = new List<XElement>(from x in MasterDesignDataModel.GetInstance().DesignDocument
                                        where x.Name.LocalName == "Group"
                                        select x);

            // Third pass: add each non-first node id to the parent group. The first node is
            // already in it.
            foreach (DesignObjectTreeNode node in selectedItems)
            {
                if (selectedItems.First() != node)
                {
                    GroupTool.AddId(groups, parentGroupid, node.ID);
                }
            }

            ObservableCollection<XElement> entitys = new ObservableCollection<XElement>();

            // Collects the document element of every selected node, the first included, by
            // matching PropertyId to the node ID. Nodes with no matching element are skipped and
            // take no part in the boundary.
            foreach (DesignObjectTreeNode node in selectedItems)
            {
                DesignObservableCollection designDoc = MasterDesignDataModel.GetInstance().DesignDocument;
                var q = from x in designDoc
                        where x.GetXElemnetPropertyId() == node.ID.ToString()
                        select x;

                if (q.Count() > 0)
                {
                    entitys.Add(q.First());
                }
            }

            // Renames the parent group with the number from ExactGroupCount, then rebuilds the
            // object-manager tree from the changed document.
            GroupTool.DeterminName(groups, parentGroupid, ExactGroupCount(parentGroupid));
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);

            var qq = from x in groups
                     where x.GetXElemnetPropertyId() == parentGroupid.ToString()
                     select x;
            // If the parent group is missing from the list, the boundary and the context bar are
            // skipped.
            if (qq.Count() < 1)
                return;

            CalcuateGroupBoundary(entitys, qq.First());

            MasterDesignViewModel.GetInstance().SelectContextBar(GraphicContextBarDictionary.Instance.Group);
        }

        /// <summary>
        /// Fits the group element to the union rectangle of its member shapes, resets its rotation
        /// to 0 and turns its decorator on. It then rewrites the first Bounds descendant with one
        /// Bound child per shape, holding the shape's corners relative to that rectangle. Example:
        /// a boundary at left 100, top 50, 200 wide and 100 high, with a shape at (150, 50) sized
        /// 50 by 100. The shape's top-left (50, 0) gives (0.25, 0) and its bottom-right (100, 100)
        /// gives (0.5, 1), stored as "0.25,0,0.5,1".
        /// </summary>
        private void CalcuateGroupBoundary(ObservableCollection<XElement> shapes, XElement group)
        {
            Rect boundary = XElementUtility.CalcuateMultiXBoundary(shapes);

            XElementUtility.SetXElementTopLeft(group, boundary.TopLeft);
            XElementUtility.SetXElementWidthHeight(group, boundary.Width, boundary.Height);
            XElementUtility.SetXElementRotateAngle(group, 0);

            // groups에 Decorrator 표시
            XElementUtility.SetXElementIsDecorate(group, true);
            IEnumerable<XElement> bounds = group.Descendants("Bounds");

            XElement bound = bounds.FirstOrDefault();
            // A group with no Bounds element keeps its new position and size, but gets no
            // per-shape entries and no GroupDocument notification.
            if (bound == null) return;

            if (bound.Nodes() != null)
            {
                // Old Bound entries are cleared so that only the current members are listed.
                bound.RemoveAll();
            }
            
            foreach (var elements in shapes)
            {
                Point p = XElementUtility.GetXElementTopLeft(elements);
                Size s = XElementUtility.GetXElementWidthHeight(elements);
                Point right = new Point(p.X + s.Width, p.Y + s.Height);

                p.Offset(-boundary.Left, -boundary.Top);
                p.X = p.X / boundary.Width;
                p.Y = p.Y / boundary.Height;
                // Each ratio is rounded to two decimals by formatting it with "f2" and parsing it
                // back, e.g. 0.3333 becomes 0.33.
                p.X = double.Parse(p.X.ToString("f2"));
                p.Y = double.Parse(p.Y.ToString("f2"));

                right.Offset(-boundary.Left, -boundary.Top);
                right.X = right.X / boundary.Width;
                right.Y = right.Y / boundary.Height;
                right.X = double.Parse(right.X.ToString("f2"));
                right.Y = double.Parse(right.Y.ToString("f2"));

                XElement leftTop = new XElement("Bound")
                {
                   Value = p.X + "," + p.Y + "," + right.X + "," + right.Y,
                };

                bound.Add(leftTop);
            }
            // Raises the GroupDocument change on the shared model once all Bound entries are
            // written.
            MasterDesignDataModel.GetInstance().SendPropertyChanged("GroupDocument");
        }
    }
}
