/*
 * Tests how a DesignObjectTreeNode tree pushes visibility and lock changes down to its
 * descendants. Each change is reported through the callback given to every node, which records
 * "id:name:flag:opacity" in _calls. Other tests cover the searches (FindNode, FindChild and
 * FindState), deleting a nested node, clearing selection and AddProperty's renumbering of new
 * nodes. Each test builds a fresh tree with Tree() and reads the recorded calls.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using DataPool.Project;
using GalvaVan.Common;
using Xunit;

namespace Tests
{
    public class ObjectManagerTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test starts with an empty
        /// list.
        /// </summary>
        private readonly List<string> _calls = new List<string>();

        private DesignObjectTreeNode Node(int id, NodeState state, params DesignObjectTreeNode[] children)
        {
            // Graphics made while drawing carry no child list at all.
            ObservableCollection<DesignObjectTreeNode> nodes = state == NodeState.Graphic ? null : new ObservableCollection<DesignObjectTreeNode>(children);
            // Every node shares this callback, so _calls records the reports from the whole tree
            // in the order they happen.
            return new DesignObjectTreeNode(id, 0, "n" + id, "", (int)state, true, false,
                (opacity, flag, name, node) => _calls.Add(node.ID + ":" + name + ":" + flag + ":" + opacity), nodes);
        }

        /// <summary>
        /// Fixed layer 1 > flexible layer 10 > lone graphic 100 and group 20 (graphics 200, 201).
        /// </summary>
        private DesignObjectTreeNode Tree()
        {
            return Node(1, NodeState.FixedLayer,
                Node(10, NodeState.FlexibleLayer,
                    Node(100, NodeState.Graphic),
                    Node(20, NodeState.Group, Node(200, NodeState.Graphic), Node(201, NodeState.Graphic))));
        }

        [Fact]
        public void HidingALayerHidesEveryNodeBelowThroughTheCallback()
        {
            var tree = Tree();
            tree.IsDisappear = true;

            // Six reports: the root itself and all five nodes below it.
            Assert.Equal(6, _calls.Count);
            // A hidden node reports opacity 0.
            Assert.Contains("201:IsVisible:False:0", _calls);
            Assert.True(tree.FindNode(201).IsDisappear);

            _calls.Clear();
            tree.FindNode(20).IsDisappear = false;
            // Showing the group reports it and then its graphics, with opacity 1. The sibling
            // graphic 100 is not touched and stays hidden.
            Assert.Equal(new[] { "20:IsVisible:True:1", "200:IsVisible:True:1", "201:IsVisible:True:1" }, _calls);
            Assert.True(tree.FindNode(100).IsDisappear);
        }

        [Fact]
        public void LockingKeepsTheVisibilityOpacity()
        {
            var tree = Tree();
            tree.FindNode(100).IsDisappear = true;
            _calls.Clear();

            // Locking layer 10 reaches all of its descendants, but not the layer above it.
            tree.FindNode(10).IsLocked = true;

            Assert.Contains("10:IsLocked:True:1", _calls);
            // The lock report carries each node's current opacity: 0 for the graphic hidden above.
            Assert.Contains("100:IsLocked:True:0", _calls);
            Assert.True(tree.FindNode(201).IsLocked);
            Assert.False(tree.IsLocked);
        }

        [Fact]
        public void FindChildFindsOnlyGraphics()
        {
            var tree = Tree();
            Assert.True(tree.FindChild(100));
            Assert.True(tree.FindChild(201));
            // Group 20 and layer 10 exist in the tree but are not graphics, so FindChild is false
            // for them.
            Assert.False(tree.FindChild(20));
            Assert.False(tree.FindChild(10));
            Assert.False(tree.FindChild(999));
        }

        [Fact]
        public void FindStateLooksThroughNodesOfOtherStates()
        {
            var tree = Tree();
            var graphics = new List<int>();
            tree.FindState((int)NodeState.Graphic, ref graphics);
            // Depth-first, in child order: 100, then through group 20 to 200 and 201.
            Assert.Equal(new[] { 100, 200, 201 }, graphics);

            var groups = new List<int>();
            tree.FindState((int)NodeState.Group, ref groups);
            Assert.Equal(new[] { 20 }, groups);
        }

        [Fact]
        public void DeleteNodeRemovesANestedNodeAndHighLightClearClearsTheSubtree()
        {
            var tree = Tree();
            var group = tree.FindNode(20);
            group.Nodes[1].IsSelected = true;
            // Both a deep node and the root are selected, to show that HighLightClear reaches
            // both.
            tree.IsSelected = true;

            // Called on the root, DeleteNode still finds and removes a node two levels down.
            tree.DeleteNode(group.Nodes[0]);
            Assert.Null(tree.FindNode(200));
            Assert.Single(group.Nodes);

            tree.HighLightClear();
            Assert.False(tree.IsSelected);
            Assert.False(tree.FindNode(201).IsSelected);
        }

        [Fact]
        public void AddPropertyRegistersOnlyANewNodeAndRenumbersItsGroupElement()
        {
            int registered = 0;
            var saved = Node(20, NodeState.Group);
            saved.AddProperty(() => { registered++; return new GroupProperty { PropertyId = 77 }; });
            Assert.Equal(20, saved.ID);
            // A node with a positive id counts as saved: the factory is not called and the id is
            // kept.
            Assert.Equal(0, registered);

            // A graphic may carry the same temporary id as the group; only the Group is renumbered.
            var document = new ObservableCollection<XElement>
            {
                new XElement("RectangleGraphic", new XAttribute("PropertyId", -5)),
                new XElement("Group", new XAttribute("PropertyId", -5)),
            };
            var fresh = Node(-5, NodeState.Group);
            fresh.AddProperty(() => new GroupProperty { PropertyId = 77 }, document);
            // A negative id marks a new node, so the factory runs and its PropertyId of 77
            // replaces the id.
            Assert.Equal(77, fresh.ID);
            Assert.Equal("77", document[1].Attribute("PropertyId").Value);
            // Only the Group element is renumbered; the graphic with the same -5 is left as it
            // was.
            Assert.Equal("-5", document[0].Attribute("PropertyId").Value);
        }
    }
}
