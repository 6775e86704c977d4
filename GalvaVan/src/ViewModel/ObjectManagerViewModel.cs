/*
 * Builds a layered tree of design objects from a flat list of XML elements, edits it, and writes
 * it back to the data pool. Elements are told apart by their element name (FixedLayer,
 * FlexibleLayer, Group, or any other name for a graphic) and are linked through PropertyId lists
 * named FlexibleLayers, Groups and Graphics. CreateDesignObjectTreeNode follows these lists
 * downwards to fill Items, and Update rebuilds the tree whenever the document changes. The
 * selection, the inner clipboard and the current flexible layer are shared by the editing methods:
 * new, pasted and dropped nodes go under the current node, and CopyNode must run before PasteNode
 * or DropNode. SendDataPool first registers new nodes and then commits every layer and group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using System.Collections;
using GalvaVan.Common;
using GalvaVan.Utilities;
using GalvaVan.Queries;
using GalvaVan.Dictionary;
using GalvaVan.Collections;

using ObservableCollection = System.Collections.ObjectModel.ObservableCollection<System.Xml.Linq.XElement>;
using DataPool;
using DataPool.Project;
using DataPool.Graphic;

namespace GalvaVan.ViewModel
{
	public class ObjectManagerViewModel : TorvaTroDataModel
	{
		/// <summary>
		/// The flat element list the tree is read from. Most lookups parse each element's
		/// PropertyId attribute, so an element without one makes those queries throw.
		/// </summary>
		ObservableCollection _shapesDocument;

		/// <summary>
		/// The flexible layer that receives new nodes. It stays null until InitilizeCurrentNode or
		/// CurrentNode sets it; CurrentNodeId reports 0 while it is null.
		/// </summary>
		private DesignObjectTreeNode _currentNode = null;

		// 選択中のデザインオブジェクトのノード
		private List<DesignObjectTreeNode> _selectedNode = new List<DesignObjectTreeNode>();
		public List<DesignObjectTreeNode> SelectedNode
		{
			get { return _selectedNode; }
			set { _selectedNode = value; }
		}

		// オブジェクトノードのコピー用ワーク
		private List<DesignObjectTreeNode> _innerClipboard = new List<DesignObjectTreeNode>();

		// ツリービューのライブラリ
		private ObservableCollection<DesignObjectTreeNode> _items = new ObservableCollection<DesignObjectTreeNode>();

		public ObjectManagerViewModel(ObservableCollection shapesDocument)
		{
			this._shapesDocument = shapesDocument;
		}

		/// <summary>
		/// ツリー要素リストの取得
		/// </summary>
		public ObservableCollection<DesignObjectTreeNode> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// True only when the first selected node is a graphic or a group. The rest of the
		/// selection is not examined, and an empty selection gives false.
		/// </summary>
		public bool IsEnableOverlap
		{
			get
			{
				if ((_selectedNode.Count() > 0)
					&& ((_selectedNode.First().State == (int)NodeState.Graphic)
					|| (_selectedNode.First().State == (int)NodeState.Group)))
				{
					return true;
				}
				return false;
			}
		}

		// 固定レイヤーノードの作成
		public void CreateDesignObjectTreeNode(int designID)
		{
			// Writes a bool attribute and Opacity on the graphic element whose PropertyId matches
			// the node. Layer and group elements are skipped, so they cannot be picked up in its
			// place, and First throws when no graphic matches.
			Action<double, bool, string, DesignObjectTreeNode> _graphic_act = delegate(double opacity, bool x, string attributeName, DesignObjectTreeNode node) {
				var a = from s
					in _shapesDocument
					where (s.Name.LocalName != "FixedLayer") && (s.Name.LocalName != "FlexibleLayer") && (s.Name.LocalName != "Group")
					&& (int.Parse(s.Attribute(XName.Get("PropertyId")).Value) == node.ID)
					select s;
				a.First().Attribute(XName.Get(attributeName)).SetAttribute(x);
				a.First().Attribute(XName.Get("Opacity")).SetAttribute(opacity);
			};
			// With no id list, every FixedLayer element becomes a top node in document order, and
			// its parent ID is the design id.
			List<FixedLayerProperty> flp = GetPresentationLayer<FixedLayerProperty>("FixedLayer", "FlexibleLayers");
			foreach (var i in flp)
			{
				DesignObjectTreeNode fixedlayer_node = new DesignObjectTreeNode(i.PropertyId, designID, i.Name, "", (int)NodeState.FixedLayer, i.IsVisible, i.IsLocked, delegate(double d, bool x, string s, DesignObjectTreeNode node) { }, new ObservableCollection<DesignObjectTreeNode>());

				// The fixed layer's FlexibleLayers ids select its children, so they appear in the
				// order that list holds.
				List<FlexibleLayerProperty> flx = GetPresentationLayer<FlexibleLayerProperty>("FlexibleLayer", "Groups", i.FlexibleLayers);
				if (flx != null)
				{
					CreateFlexibleLayerNode(fixedlayer_node, flx, _graphic_act);
				}
				_items.Add(fixedlayer_node);
			}
		}
		// フレキシブルレイヤーノードの作成
		private void CreateFlexibleLayerNode(DesignObjectTreeNode fixedlayer_node, IEnumerable<FlexibleLayerProperty> flexiblelayers, Action<double, bool, string, DesignObjectTreeNode> _graphic_act)
		{

			foreach (var flx in flexiblelayers)
			{
				DesignObjectTreeNode flexiblelayer_node = new DesignObjectTreeNode(flx.PropertyId, fixedlayer_node.ID, flx.Name, "", (int)NodeState.FlexibleLayer, flx.IsVisible, flx.IsLocked, delegate(double d, bool x, string s, DesignObjectTreeNode node) { }, new ObservableCollection<DesignObjectTreeNode>());


				List<GroupProperty> grp = GetPresentationLayer<GroupProperty>("Group", "Graphics", flx.Groups);
				if (grp != null)
				{
					CreateGroupNode(flexiblelayer_node, grp, _graphic_act);
				}
				fixedlayer_node.Nodes.Add(flexiblelayer_node);
			}
		}
		// グループデザインオブジェクトノードの作成
		private void CreateGroupNode(DesignObjectTreeNode flexiblelayer_node, IEnumerable<GroupProperty> groups, Action<double, bool, string, DesignObjectTreeNode> _graphic_act)
		{
			foreach (var g in groups)
			{
				DesignObjectTreeNode group_node = new DesignObjectTreeNode(g.PropertyId, flexiblelayer_node.ID, g.Name, "", (int)NodeState.Group, g.IsVisible, g.IsLocked, delegate(double d, bool x, string s, DesignObjectTreeNode node) { }, new ObservableCollection<DesignObjectTreeNode>());

				// GetGraphics drops ids that have no matching graphic element, so this count
				// covers only graphics actually found.
				var a = GetGraphics(g.Graphics);

				// A group with exactly one graphic is flattened: the graphic goes straight under
				// the flexible layer, keeps the group's id as its ParentID, and the group node is
				// discarded. For example, Graphics [5] gives one graphic node, while [5, 6] gives
				// a group node with two children. A group whose graphics are all missing adds
				// nothing.
				if (a.Count() == 1)
				{
					DesignObjectTreeNode design_node = new DesignObjectTreeNode(a.First().PropertyId, g.PropertyId, a.First().Name, a.First().GraphicTypeName, (int)NodeState.Graphic, a.First().IsVisible, a.First().IsLocked, _graphic_act, new ObservableCollection<DesignObjectTreeNode>());
					flexiblelayer_node.Nodes.Add(design_node);
				}
				else if (a.Count() > 1)
				{
					foreach (var graphic in a)
					{
						DesignObjectTreeNode design_node = new DesignObjectTreeNode(graphic.PropertyId, g.PropertyId, graphic.Name, graphic.GraphicTypeName, (int)NodeState.Graphic, graphic.IsVisible, graphic.IsLocked, _graphic_act, new ObservableCollection<DesignObjectTreeNode>());
						group_node.Nodes.Add(design_node);
					}
					flexiblelayer_node.Nodes.Add(group_node);
				}
			}
		}

		/// <summary>
		/// Reads elements of one kind into property objects. When ids is null, it takes every
		/// element named target; otherwise it does one lookup per id, so the result follows the id
		/// order. The listname child's int elements become each object's child id list. Nothing
		/// matching yields an empty list.
		/// </summary>
		private List<T> GetPresentationLayer<T>(string target, string listname, List<int> ids = null) where T :DataPool.Common.IRWorksProperty, DataPool.Common.IConcreteObjectList, DataPool.Common.IVisible, DataPool.Common.IName, new()
		{
			List<T> flp = new List<T>();
			IEnumerable<XElement> targetElements;
			if (ids == null)
			{
				targetElements = from s in _shapesDocument
					   where s.Name.LocalName == target
					   select s;
			}
			else
			{
				// Every element carrying the id is taken first and then filtered by name, so an
				// element of another kind with the same PropertyId is left out.
				targetElements = from id in ids
					   from s in _shapesDocument where id == int.Parse(s.Attribute(XName.Get("PropertyId")).Value) select s into q
					   where q.Name.LocalName == target
					   select q;
			}

			if (targetElements.Count() == 0)
			{
				return flp;
			}


			foreach (var e in targetElements)
			{
				var fixedlayer = new T()
				{
					IsVisible = e.XParserBool("IsVisible"),
					IsLocked = e.XParserBool("IsLocked"),
					PropertyId = e.XParserInt("PropertyId"),
					Name = e.Attribute(XName.Get("Name")).Value
				};
				var childrens = e.Elements(XName.Get(listname)).Elements(XName.Get("int"));
				List<int> ids2 = new List<int>();
				foreach (var c in childrens)
				{
					ids2.Add(int.Parse(c.Value));
				}
				fixedlayer.SetConcreteObjectList(ids2);
				flp.Add(fixedlayer);
			}
			return flp;
		}

		/// <summary>
		/// Turns graphic ids into GraphicProperty objects in id order. Only the first matching
		/// element per id is used, and layers, groups and MultiSelectGraphic elements are never
		/// taken.
		/// </summary>
		private List<GraphicProperty> GetGraphics(List<int> ids)
		{
			List<GraphicProperty> gp = new List<GraphicProperty>();
			foreach (var id in ids)
			{
				var q = from s in _shapesDocument
						where s.Name.LocalName != "FixedLayer" && s.Name.LocalName != "FlexibleLayer" && s.Name.LocalName != "Group"
						&& s.GetXGraphicTypeName() != "MultiSelectGraphic" && int.Parse(s.Attribute(XName.Get("PropertyId")).Value) == id
						select s;
				if (q.Count() != 0)
				{
					gp.Add(new GraphicProperty()
					{
						IsVisible = q.First().XParserBool("IsVisible"),
						IsLocked = q.First().XParserBool("IsLocked"),
						PropertyId = q.First().XParserInt("PropertyId"),
						GraphicTypeName = q.First().Attribute(XName.Get("GraphicTypeName")).Value,
						Name = q.First().Attribute(XName.Get("Name")).Value
					});
				}
			}
			return gp;
		}

		// データプールの更新
		public void SendDataPool(int designID)
		{
			// XMLリストを最新化
			IEnumerable<FixedLayerProperty> temp_fixedlayer_xelems = FixedLayer.Get(designID);

			// The first pass runs AddProperty on every flexible layer, group and graphic node and
			// makes each owning fixed layer list its flexible layers. The commits run only after
			// all of that is done. First throws if a fixed layer node has no entry in
			// FixedLayer.Get.
			foreach (DesignObjectTreeNode fixedlayer in _items)
			{
				foreach (DesignObjectTreeNode flexiblelayer in fixedlayer.Nodes)
				{
					// フレキシブルレイヤーが新規作成された場合用
					flexiblelayer.AddProperty<FlexibleLayerProperty>(() => DataPool.DataPool.Instance.FlexibleLayerProperties.AddProperty(-1));
					if (!(from x in temp_fixedlayer_xelems where x.PropertyId == fixedlayer.ID select x).First().FlexibleLayers.Contains(flexiblelayer.ID))
					{
						// データプールにフレキシブルレイヤーが存在しないなら追加
						(from x in temp_fixedlayer_xelems where x.PropertyId == fixedlayer.ID select x).First().FlexibleLayers.Add(flexiblelayer.ID);
					}

					IEnumerable<FlexibleLayerProperty> temp_flexiblelayer_xelems = FlexibleLayer.Get(new List<int> { flexiblelayer.ID });

					foreach (DesignObjectTreeNode group in flexiblelayer.Nodes)
					{
						if (group.State == (int)NodeState.Group)
						{
							// グループが新規作成された場合用
							group.AddProperty<GroupProperty>(() => DataPool.DataPool.Instance.GroupProperties.AddProperty(-1), _shapesDocument);

							foreach (DesignObjectTreeNode graphic in group.Nodes)
							{
								// The second factory looks up the enclosing group by ID, so the
								// group's own AddProperty just above has to run first.
								graphic.AddProperty<GraphicProperty, GroupProperty>(() => DataPool.DataPool.Instance.GraphicProperties.AddProperty(-1), () => DataPool.DataPool.Instance.GroupProperties.FindProperty(group.ID), _shapesDocument);
							}
							// A graphic placed directly under a flexible layer falls through to
							// the call below, whose second factory adds a fresh group property
							// because the graphic has no group node.
							continue;
						}

						// 単体図形
						group.AddProperty<GraphicProperty, GroupProperty>(() => DataPool.DataPool.Instance.GraphicProperties.AddProperty(-1), () => DataPool.DataPool.Instance.GroupProperties.AddProperty(-1), _shapesDocument);
					}
				}
			}

			// データプールの更新
			foreach (DesignObjectTreeNode fixedlayer in _items)
			{
				// Visibility is passed twice, as IsDisappear for the invisible flag and its
				// negation for the visible flag. The children are the flexible layer ids in tree
				// order.
				FixedLayer.Commit(fixedlayer.ID, fixedlayer.IsDisappear, !fixedlayer.IsDisappear, fixedlayer.Nodes.Select(x => x.ID));
				foreach (DesignObjectTreeNode flc in fixedlayer.Nodes)
				{
					// Collects group ids in tree order for the flexible layer's Groups list. A
					// flattened graphic contributes its ParentID, so the group it came from keeps
					// its place.
					List<int> lists = new List<int>();
					foreach (DesignObjectTreeNode group in flc.Nodes)
					{
						if (group.State == (int)NodeState.Group)
						{
							int propertyid = group.ID;
							string keyword = group.Keyword;
							 bool isinvisible = group.IsDisappear;
							 bool isvisible = !group.IsDisappear;
							IEnumerable<int> graphics = group.Nodes.Select(x => x.ID);

							// The group's XML element must be in the document, or First throws.
							Group.Commit(propertyid, keyword, isinvisible, isvisible, graphics, (from x in _shapesDocument where x.Name.LocalName == "Group" && int.Parse(x.Attribute(XName.Get("PropertyId")).Value) == @group.ID select x).First());
							lists.Add(group.ID);
						}
						else
						{
							// A graphic shown without a group node commits its parent group with
							// that one graphic as the only member.
							int propertyid = group.ParentID;
							string keyword = group.Keyword;
							bool isinvisible = group.IsDisappear;
							bool isvisible = !group.IsDisappear;
							IEnumerable<int> graphics = new List<int> { group.ID };

							Group.Commit(propertyid, keyword, isinvisible, isvisible, graphics, (from x in _shapesDocument where x.Name.LocalName == "Group" && int.Parse(x.Attribute(XName.Get("PropertyId")).Value) == @group.ParentID select x).First());
							lists.Add(group.ParentID);
						}
					}
					FlexibleLayer.Commit(flc.ID, flc.Keyword, flc.IsDisappear, !flc.IsDisappear, lists);
				}
			}
		}

		// 選択中の固定レイヤーを検出
		public void InitilizeCurrentNode()
		{
			if (_items.Count == 0)
			{
				return;
			}
			// Defaults to the first flexible layer of the first fixed layer; First throws if that
			// fixed layer has no flexible layers.
			_currentNode = _items.First().Nodes.First();
		}

		// 選択中のノードを返却 （即刻の描画ならこのメソッドを使用）
		public int CurrentNodeId()
		{
			if (_currentNode != null)
			{
				return _currentNode.ID;
			}

			return 0;
		}

		// 選択中のノードを変更 （コントロールの描画ならこのメソッドを使用）
		public void CurrentNode(DesignObjectTreeNode newValue)
		{
			// After this reset, a null, group or graphic selection leaves the default flexible
			// layer current.
			InitilizeCurrentNode();	// 固定レイヤー未選択時はnullが渡ってくるので都合上リセットしておく

			if (newValue == null)
			{
				return;
			}

			if (newValue.State == (int)NodeState.FixedLayer)
			{	// 固定レイヤーの時はフレキシブルレイヤーを選択状態に
				// First throws when the fixed layer has no flexible layers.
				_currentNode = newValue.Nodes.First();
			}
			else if (newValue.State == (int)NodeState.FlexibleLayer)
			{	// フレキシブルレイヤーの時は固定レイヤーを包含する
				_currentNode = newValue;
			}
		}
		// ノードの追加（プリミティブ描画時）
		public void AddDesignObjectNode(int id, int state, string keyword, string typename)
		{
			// Unlike the action in CreateDesignObjectTreeNode, this one matches any element by
			// PropertyId, including a layer or group that shares the ID.
			Action<double, bool, string, DesignObjectTreeNode> _graphic_act = delegate(double opacity, bool x, string attributeName, DesignObjectTreeNode node) {
				var a = from s 
					in _shapesDocument 
					where (int.Parse(s.Attribute(XName.Get("PropertyId")).Value) == node.ID) 
					select s;
				a.First().Attribute(XName.Get(attributeName)).SetAttribute(x);
				a.First().Attribute(XName.Get("Opacity")).SetAttribute(opacity);
			};

			// フレキシブルLayerが選択状態になってない時の措置
			if (_currentNode == null)
			{
				InitilizeCurrentNode();
			}

			// The node is visible, unlocked, has ParentID 0 and a null child list. It goes under
			// the current flexible layer only; the XML document is not touched here.
			_currentNode.Nodes.Add(new DesignObjectTreeNode(id, 0, keyword, typename, state, true, false, _graphic_act, null));
		}

		public void AddFlexibleLayerNode()
		{
			Action<double, bool, string, DesignObjectTreeNode> _graphic_act = delegate(double opacity, bool x, string attributeName, DesignObjectTreeNode node) {
				return;
			};
			// The first selected node is taken as the fixed layer to extend, without checking its
			// State. The name comes from the child count plus one, so a fixed layer holding two
			// flexible layers asks NewName for 3.
			_selectedNode.First().Nodes.Add(new DesignObjectTreeNode(MakeId((int)NodeState.FlexibleLayer), 0, FlexibleLayer.NewName(_selectedNode.First().Nodes.Count + 1), "", (int)NodeState.FlexibleLayer, true, false, _graphic_act, new ObservableCollection<DesignObjectTreeNode>()));
		}

		// id作成
		private int MakeId(int state)
		{
			// Collects ids already in use for nodes of this state across the whole tree, so the
			// new id does not clash with a node still unsaved. A new node carries a negative,
			// temporary id: saving registers those with the data pool.
			List<int> idlist = new List<int>();
			foreach (DesignObjectTreeNode node in _items)
			{
				node.FindState(state, ref idlist);
			}
			return -PropertyIdUtility.MakeId(idlist);
		}

		// ノードの削除
		public void DeleteNode()
		{
			// A graphic also loses its XML element, matched on PropertyId. For any other kind,
			// only the tree node is removed, and each fixed layer's DeleteNode is asked to remove
			// it wherever it sits.
			for (int x = 0; x < _selectedNode.Count(); x++)
			{
				DesignObjectTreeNode node = _selectedNode.ElementAt(x);
				if (node.State == (int)NodeState.Graphic)
				{
					var selected = from s in _shapesDocument where s.XParserInt("PropertyId") == node.ID select s;
					if (selected.Count() > 0)
					{
						_shapesDocument.Remove(selected.First());
					}
				}

				foreach (DesignObjectTreeNode fixedlayer in _items)
				{
					fixedlayer.DeleteNode(node);
				}
			}
		}

		// ノードのコピー
		public void CopyNode()
		{

			// Stores references to the selected nodes, not copies, so a paste reads them as they
			// are at paste time.
			_innerClipboard.Clear();

			foreach (DesignObjectTreeNode node in _selectedNode)
			{
				_innerClipboard.Add(node);
			}

		}

		// ノードのペースト
		public void PasteNode()
		{
			DesignObservableCollection document = MasterDesignDataModel.GetInstance().DesignDocument;
			// An undo point, as the other object manager edits make.
			MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();
			foreach (DesignObjectTreeNode node in _innerClipboard)
			{
				// AddDesignObjectNode below puts this id into the tree that MakeId scans, so a
				// later MakeId call can see it as taken.
				int id = MakeId(node.State);
				// ノード作成は保険
				AddDesignObjectNode(id, node.State, node.Keyword, node.TypeName);
				if (node.State == (int)NodeState.Graphic)
				{
					var array = from s in _shapesDocument where s.XParserInt("PropertyId") == node.ID select s;
					if (array.Count() > 0)
					{
						XElement target;
						// The clone keeps every attribute of the source graphic; only PropertyId
						// changes.
						target = new XElement(array.First());
						target.Attribute(XName.Get("PropertyId")).SetAttribute(id);
						// The document's own Add gives the copy a group in the current flexible
						// layer, so it is drawn and saved like a new shape.
						document.Add(target);
					}
				}
				else if (node.State == (int)NodeState.Group)
				{
					// A group is copied with its graphics, each under a fresh id, and listed at the
					// end of the current flexible layer.
					var array = from s in _shapesDocument where s.Name.LocalName == "Group" && s.XParserInt("PropertyId") == node.ID select s;
					if (array.Count() > 0)
					{
						XElement group = new XElement(array.First());
						group.Attribute(XName.Get("PropertyId")).SetAttribute(id);
						// The copy's Graphics list is emptied and refilled with the new ids of the
						// copied graphics, so it never points at the originals.
						group.Element("Graphics").RemoveNodes();
						foreach (DesignObjectTreeNode graphic in node.Nodes)
						{
							var source = from s in _shapesDocument where s.Name.LocalName != "Group" && s.XParserInt("PropertyId") == graphic.ID select s;
							if (source.Count() > 0)
							{
								XElement target = new XElement(source.First());
								int graphicId = MakeId(graphic.State);
								target.Attribute(XName.Get("PropertyId")).SetAttribute(graphicId);
								group.Element("Graphics").Add(new XElement("int", graphicId));
								// Group members go in through SimpleAdd, whereas a lone graphic
								// above goes through Add, which gives it a group of its own.
								document.SimpleAdd(target);
							}
						}
						document.SimpleAdd(group);
						// First throws when the current flexible layer's element or its Groups
						// child is missing from the document.
						document.Where(s => s.Name.LocalName == "FlexibleLayer" && s.XParserInt("PropertyId") == CurrentNodeId()).Elements("Groups").First().Add(new XElement("int", id));
					}
				}
			}
			// The tree is built again from the document, so the pasted nodes stand under their
			// groups with the ids the save reads.
			document.RegexCollection();
			Update(MasterDesignDataModel.GetInstance().DesignID, document);
			MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument", "GroupDocument");
		}

		// ノード一へのドロップ時
		public void DropNode()
		{
			// Re-adds the clipboard nodes under the current flexible layer with their existing
			// ids; the XML document is left unchanged.
			foreach (DesignObjectTreeNode node in _innerClipboard)
			{
				AddDesignObjectNode(node.ID, node.State, node.Keyword, node.TypeName);
			}
		}

		// ツリービューの変更時
		public void SelectedItemChangedHandler(DesignObjectTreeNode node)
		{

			// A null or locked node leaves the selection untouched; only IsEnableOverlap is
			// refreshed.
			if ((node == null) || (node.IsLocked))
			{
				SendPropertyChanged("IsEnableOverlap");
				return;
			}

			// The key is Ctrl (1) plus Shift (2): 0 is a plain click, 1 is Ctrl, 2 is Shift, and 3
			// is both. The chosen handler updates the selection list against the whole tree.
			ObjectManagerMouseSelectDictionary.Instance[CtrlPressed()+ ShiftPressed()](node, _selectedNode, _items);

			ObjectManagerUtility.SendSelectedInfo(_selectedNode, true);
			ObjectManagerUtility.SendDecorateInfo(_selectedNode, delegate(XElement elem)
			{
				// Only what SendSelectedInfo selected: neither locked nor hidden.
				return !elem.XParserBool("IsLocked") && elem.XParserBool("IsVisible");
			}, true);
			ObjectManagerUtility.ChangeDesignContextBar();
			SendPropertyChanged("IsEnableOverlap");
		}

		// ツリービューにて選択していたロックオブジェクトを排除
		public void LockNodeUnSelectProc(DesignObjectTreeNode node)
		{
			// Takes one node out of the selection and sends it as deselected, using a filter that
			// accepts every element.
			node.IsSelected = false;
			_selectedNode.Remove(node);

			List<DesignObjectTreeNode> target = new List<DesignObjectTreeNode>();
			target.Add(node);
			ObjectManagerUtility.SendSelectedInfo(target, false);
			ObjectManagerUtility.SendDecorateInfo(target, delegate(XElement elem)
			{
				return true;
			}, false);
		}

		// 親ノードの取得
		public DesignObjectTreeNode GetDesignObjectNode(int id)
		{
			// Returns the graphic itself when it sits straight under a flexible layer, or else the
			// group node holding it. FindChild limits the walk to fixed layers that contain the
			// id, and the result is null when no fixed layer does.
			foreach (DesignObjectTreeNode fixedlayer in Items)
			{
				if (fixedlayer.FindChild(id))
				{
					foreach (DesignObjectTreeNode flc in fixedlayer.Nodes)
					{
						foreach (DesignObjectTreeNode group in flc.Nodes)
						{
							if (group.State == (int)NodeState.Graphic && group.ID == id)
							{	// 単体図形
								return group;
							}
							else if (group.State != (int)NodeState.Graphic)
							{	// グループ
								foreach (DesignObjectTreeNode graphic in group.Nodes)
								{
									if (graphic.State == (int)NodeState.Graphic && graphic.ID == id)
									{
										return group;
									}
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Ctrl and Shift return separate bits, so their sum tells each key combination apart.
		/// </summary>
		private int CtrlPressed()
		{
			if (!KeyInputUtility.IsCtrlDown())
			{
				return 0;
			}
			return 1;
		}


		private int ShiftPressed()
		{
			if (!KeyInputUtility.IsShiftDown())
			{
				return 0;
			}
			return 2;
		}

		public void Update(int designID, ObservableCollection shapesDocument)
		{
			//ノードの展開状態を保持する
			var handle = ObjectManagerUtility.MemetoExpander(ref _items);

			//ツリービュー初期化
			_shapesDocument = shapesDocument;
			// The selection is cleared because its nodes belong to the old tree. The expansion
			// state saved before the clear is restored onto the rebuilt nodes.
			_items.Clear();
			_selectedNode.Clear();
			CreateDesignObjectTreeNode(designID);
			InitilizeCurrentNode();
			ObjectManagerUtility.RestoreExpander(ref _items, handle);
		}

		public void HighLightClear()
		{
			foreach (DesignObjectTreeNode fixedlayer in this._items)
			{
				fixedlayer.HighLightClear();
			}
		}


	}
}
