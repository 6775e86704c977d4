/*
 * Represents one node of the object panel tree: a fixed layer, a flexible layer, a group or a
 * graphic. Each node carries a PropertyId, a parent ID, a title, a type name, and visible and
 * locked flags. Setting IsDisappear or IsLocked reports the change through the callback given to
 * the constructor, cascades the same value to every descendant, and raises PropertyChanged. The
 * AddProperty overloads replace a negative ID, used for an entity not yet created, with the
 * PropertyId returned by a factory, and rewrite the matching XML attribute so the tree and the
 * document stay in step. The recursive helpers search, collect, delete and clear highlights
 * through Nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using GalvaVan.Dictionary;
using System.Windows;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Common;
using DataPool.Common;
using PropertyId = System.Int32;

namespace GalvaVan.Common
{
    /// <summary>
    /// Kind of a node in the object panel tree; the values are the State constants of
    /// DesignObjectTreeNode.
    /// </summary>
    public enum NodeState
    {
        /// <summary>
        /// The enum values equal the int State constants, so casting works both ways; for example
        /// (NodeState)2 is Group.
        /// </summary>
        FixedLayer = DesignObjectTreeNode.FixedLayer,
        FlexibleLayer = DesignObjectTreeNode.FlxibleLayer,
        Group = DesignObjectTreeNode.Group,
        Graphic = DesignObjectTreeNode.Graphic,
    }

    public class DesignObjectTreeNode : INode<DesignObjectTreeNode>, INotifyPropertyChanged
    {
        public const int FixedLayer = 0;
        public const int FlxibleLayer = 1;
        public const int Group = 2;
        public const int Graphic = 3;
        /// <summary>
        /// Called with an opacity (1.0 when visible, 0.0 when hidden), the changed flag value, the
        /// property name and this node.
        /// </summary>
        Action<double, bool, string, DesignObjectTreeNode> _act;
        string _typeName;
        int _parentId;
        public string TypeName { get => _typeName; }
        public int ParentID { get => _parentId; }
        

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        /// <summary>
        /// The visible and locked flags are stored directly, so construction does not call the
        /// callback or cascade to children. IsSelected and IsExpanded always start false.
        /// </summary>
        public DesignObjectTreeNode(PropertyId id,PropertyId parentId,string title,string typename,int state,bool isvible,bool islocked,Action<double, bool,string, DesignObjectTreeNode> act, ObservableCollection<DesignObjectTreeNode> nodes)
        {
            _id = id;
            Keyword = title;
            _typeName = typename;
            State = state;
            _isvible = isvible;
            Nodes = nodes;
            _act = act;
            _islocked = islocked;
            _parentId = parentId;
            _isSelected = false;
            _isExpanded = false;
        }
        #region INode<DesignObjectTreeNode> Members
        public ObservableCollection<DesignObjectTreeNode> Nodes { get; set; }
        #endregion

        PropertyId _id;
        string _keyword;
        public PropertyId ID { get { return _id; } }
        public string Keyword
        {
            get
            {
                return _keyword;
            }
            set
            {
                // A null title is ignored and keeps the previous keyword. In the constructor, a
                // null title therefore leaves the keyword null.
                if (value == null) return;
                _keyword = value;
            }
        }
        public int State { get; set; }

        bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // PropertyChanged is raised on every set, even when the value does not change.
                OnPropertyChanged("IsSelected");
            }
        }
        bool _isExpanded;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }
        bool _isvible;
        /// <summary>
        /// The stored flag is the inverse. Setting IsDisappear to true stores false and calls the
        /// callback with (0.0, false, "IsVisible", this).
        /// </summary>
        public bool IsDisappear
        {
            get
            {
                return !_isvible;
            }
            set
            {
                _isvible = !value;
                _act(_isvible ? 1.0 : 0.0, _isvible, "IsVisible", this);
                // Each child's own setter runs, so the callback fires once for every node in the
                // subtree, parent before children.
                ChangeChildNodeDisappear(value);
                // A "ShapesDocument" change is raised as well as the property's own name, so
                // listeners for that name refresh.
                OnPropertyChanged("ShapesDocument");
                OnPropertyChanged("IsDisappear");
            }
        }
        bool _islocked;
        public bool IsLocked
        {
            get
            {
                return _islocked;
            }
            set
            {
                _islocked = value;
                // The opacity still comes from visibility while the flag is the lock value; for
                // example, locking a visible node gives (1.0, true, "IsLocked", this).
                _act(_isvible ? 1.0 : 0.0, _islocked, "IsLocked", this);
                ChangeChildNodeLocked(value);
                OnPropertyChanged("ShapesDocument");
                OnPropertyChanged("IsLocked");
            }
        }

        private void ChangeChildNodeDisappear(bool disappear)
        {
            if (Nodes != null && Nodes.Count() > 0)
            {
                foreach (var item in Nodes)
                {
                    item.IsDisappear = disappear;
                }
            }
        }
        private void ChangeChildNodeLocked(bool disappear)
        {
            if (Nodes != null && Nodes.Count() > 0)
            {
                foreach (var item in Nodes)
                {
                    item.IsLocked = disappear;
                }
            }
        }

        /// <summary>
        /// A negative ID marks an entity that has not been created. The factory runs only then, so
        /// a second call, or a call on an existing node, changes nothing.
        /// </summary>
        public void AddProperty<T>(Func<T> func) where T : IRWorksProperty, new()
        {
            if (_id < 0)
            {
                _id = func().PropertyId;

            }
        }

        public void AddProperty<T>(Func<T> func, ObservableCollection<XElement> _shapesDocument) where T : IRWorksProperty, new()
        {
            if (_id < 0)
            {
                var i = func().PropertyId;
                // The Group element is found by the old negative ID before _id changes, so the
                // search must come first. For example, an ID of -3 and a factory result of 57 turn
                // that Group's PropertyId into 57. If no such Group exists, First throws.
                _shapesDocument.Where(x => x.Name.LocalName == "Group").Where(y => int.Parse((y.Attribute("PropertyId").Value)) == _id).First().Attribute("PropertyId").Value = i.ToString();

                _id = i;
            }
        }
        public void AddProperty<T1,T2>(Func<T1> func1,Func<T2> func2, ObservableCollection<XElement> _shapesDocument)
            where T1 :  IRWorksProperty, new()
            where T2 : IRWorksProperty, new()
        {
            // If this graphic is the first one listed by a not-yet-created group, the group's
            // property is created, written onto the organizer, and recorded as this node's parent.
            if (IsDataPoolCreate(_id.ToString(), _shapesDocument))
            {
                int groupPropertyId = func2().PropertyId;
                var w = XElementUtility.GetOrgnaizer("Group", "Graphics", _id.ToString());
                w.Attribute("PropertyId").Value = groupPropertyId.ToString();
                _parentId = groupPropertyId;
            }
            // Graphic elements are every document element that is not a layer or a group.
            var graphicElements = _shapesDocument.Where(x => x.Name.LocalName != "FixedLayer" && x.Name.LocalName != "FlexibleLayer" && x.Name.LocalName != "Group");
            if (_id < 0)
            {
                // A new graphic is created by the factory for its type name, and the returned ID
                // replaces the negative one. For example, -7 on the matching element becomes the
                // new ID, and _id follows.
                var w = CreateGraphicDictionary.Instance[_typeName](graphicElements.Where(x => int.Parse((x.Attribute("PropertyId").Value)) == _id).First());
                _shapesDocument.Where(x => x.Name.LocalName != "FixedLayer" && x.Name.LocalName != "FlexibleLayer" && x.Name.LocalName != "Group").Where(j => int.Parse((j.Attribute("PropertyId").Value)) == _id).First().Attribute("PropertyId").Value = w.ToString();

                _id = w;
            }
            else
            {
                // An existing graphic is updated from its element by the modifier registered for
                // its type name.
                var w = ModifyGraphicDictionary.Instance[_typeName];
                w(graphicElements.Where(x => int.Parse((x.Attribute("PropertyId").Value)) == _id).First());
            }
        }
        private Boolean IsDataPoolCreate(string id, ObservableCollection<XElement> _shapesDocument)
        {
            // Every graphic ID must be listed by some Group organizer; otherwise this throws.
            var w = XElementUtility.GetOrgnaizer("Group", "Graphics", id);
            if (w == null)
            {
                throw new NotImplementedException("ObjectManagerGroupCommand.GetRelation");
            }
            // Only the first listed graphic creates the group. For example, with Graphics [-7, -8]
            // under Group -5, node -7 returns true and node -8 returns false, so the group is
            // created once.
            if (w.Elements("Graphics").First().Elements("int").First().Value == id && XElementUtility.XParserInt(w, "PropertyId") < 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Matches only Graphic nodes, at any depth. The search descends through layers and groups,
        /// so a layer or group with the requested ID is not itself a match.
        /// </summary>
        public bool FindChild(PropertyId id)
        {
            if (Nodes != null && Nodes.Count() > 0)
            {
                foreach (var item in Nodes)
                {
                    if (item.State == Graphic && item.ID == id)
                    {
                        return true;
                    }
                    if (item.State != Graphic || item.ID == id)
                    {
                        if (item.FindChild(id))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
       
        /// <summary>
        /// Adds the IDs of nodes in the given state and does not search below a matching node.
        /// Asking a layer for Group therefore returns its top-level groups but not groups nested
        /// inside them.
        /// </summary>
        public void FindState(int state,ref List<int> list)
        {
            if (Nodes != null && Nodes.Count() > 0)
            {
                foreach (var item in Nodes)
                {
                    if (item.State == state)
                    {
                        list.Add(item.ID);
                    }
                    else
                    {
                        item.FindState(state, ref list);
                    }
                }
            }
        }
        /// <summary>
        /// Removes the node from the first level whose Nodes directly contains it; otherwise every
        /// child is searched. Contains uses reference equality here, because the class does not
        /// override Equals.
        /// </summary>
        public void DeleteNode(DesignObjectTreeNode delete)
        {
            if (Nodes != null && Nodes.Count() > 0)
            {
                if (Nodes.Contains(delete))
                {
                    Nodes.Remove(delete);
                }
                else
                {
                    foreach (var item in Nodes)
                    {
                        item.DeleteNode(delete);
                    }
                }
            }
        }

        /// <summary>
        /// Children are cleared before the node itself, so the whole subtree ends up unselected.
        /// </summary>
        public void HighLightClear()
        {
            if (Nodes != null && Nodes.Count() > 0)
            {
                foreach (var item in Nodes)
                {
                    item.HighLightClear();
                }
            }
            IsSelected = false;
        }

        /// <summary>
        /// Returns the first node with the ID in depth-first order, whatever its state. Only
        /// non-graphic nodes are searched below, and the node called on is never compared with the
        /// ID itself.
        /// </summary>
        public DesignObjectTreeNode FindNode(PropertyId id)
        {
            if (Nodes != null && Nodes.Count() > 0)
            {
                foreach (var item in Nodes)
                {
                    if (item.ID == id)
                    {
                        return item;
                    }
                    if (item.State != Graphic || item.ID == id)
                    {
                        var element = item.FindNode(id);
                        if (element != null)
                        {
                            return element;
                        }
                    }
                }
            }
            return null;
        }
    }
}
