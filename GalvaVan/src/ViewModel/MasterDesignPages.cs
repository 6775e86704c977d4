/*
 * View models for choosing a new project's design area and for the main design page.
 * NewProjectViewModel lists preset areas from the preferences and tracks one selected area. It
 * shows that area's width and height as text in millimetres or inches, and rotates a preset by
 * rebuilding its size from the preference entry. ApplyDesignArea copies the chosen size, id and
 * name into the MasterDesignViewModel singleton. That singleton keeps the current selection of
 * shape XElements in step with the object manager tree's selected nodes. It widens a selection to
 * whole groups, picks the context bar for the selection, and keeps short recent-colour lists.
 */
using GalvaVan.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using DataPool;
using GalvaVan.Commands;
using GalvaVan.Utilities;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using GalvaVan.GraphicDesignContextBar;
using GalvaVan.Dictionary;
using GalvaVan.Collections;
using GalvaVan.Queries;

namespace GalvaVan.ViewModel
{
    /// <summary>
    /// _current is the area the caller passes in and _selected starts as that same object.
    /// ApplyDesignArea reads only _selected.
    /// </summary>
    public class NewProjectViewModel : TorvaTroDataModel
    {
        protected bool _isInch = false;
        /// <summary>
        /// The setter raises no change notice, so Width and Height show the new unit only when they
        /// are next read.
        /// </summary>
        public bool IsInchUnit
        {
            get { return this._isInch; }
            set { this._isInch = value; }
        }

        private string _projectName = null;
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                if (_projectName == value) return;
                _projectName = value;
                SendPropertyChanged("ProjectName");
            }
        }

        private DesignAreaProperty _current = null;
        private DesignAreaProperty _selected = null;

        public DesignAreaProperty Selected
        {
            get { return _selected; }
            // value must not be null, since its PropertyId is read unless it equals _selected.
            set
            {
                if (_selected == value) return;

                // Choosing the preset with the same id as the passed-in area keeps the passed-in
                // instance, so its existing size is kept instead of the preset copy's size.
                if (value.PropertyId == _current.PropertyId)
                {
                    _selected = _current;
                }
                else
                {
                    _selected = value;
                }
                // The direction is recomputed from the selected size against the preference entry.
                // For example, a preset of 420x594 holding 594x420 gives Horizon.
                _direction = JudgePrintDirection(_selected.PropertyId, _selected.Size);
                SendPropertyChanged("Selected", "IsEnabledWidthHeight", "IsEnabledPrintDirection",
                    "Direction", "Width", "Height");
            }
        }

        /// <summary>
        /// Sizes are held in millimetres; dividing by this factor gives inches.
        /// </summary>
        private static double inchNum = 25.4d;

        private string _width = null;
        public string Width
        {
            get
            {
                var t = _selected.Size.Width;

                // Uses three decimals in inches and two in millimetres. For example, 210 gives
                // "8.268" in inches and "210.00" otherwise; the text follows the current culture.
                _width = this._isInch
                    ? string.Format("{0:f3}", t / inchNum)
                    : string.Format("{0:f2}", t);
                return _width;
            }
            set
            {
                // This zero-size default is always replaced by one of the branches below.
                Func<double, Size> fun = delegate(double w)
                {
                    return new Size();
                };


                // The typed width becomes the new Width. The Height comes from the current size:
                // its Width under Horizon and its Height otherwise.
                if (_direction == PrintDirectionEnum.Horizon)
                {
                    fun = delegate(double w)
                    {
                        // Inch input is turned back into millimetres, so 8 becomes 203.2.
                        if (_isInch) w *= inchNum;
                        return new Size(w, this._selected.Size.Width);
                    };
                }
                else
                {
                    fun = delegate(double w)
                    {
                        if (_isInch) w *= inchNum;
                        return new Size(w, this._selected.Size.Height);
                    };
                }

                // This has an effect only for the custom area and numeric text; otherwise the next
                // read shows the unchanged size.
                SetCustomDesignAreaSize(value, fun, _width);
            }
        }

        private string _height = null;
        public string Height
        {
            get
            {
                var t = _selected.Size.Height;
                _height = this._isInch
                    ? string.Format("{0:f3}", t / inchNum)
                    : string.Format("{0:f2}", t);

                return _height;
            }
            set
            {
                Func<double, Size> fun = delegate(double h)
                {
                    return new Size();
                };

                // The typed height becomes the new Height. The Width comes from the current size:
                // its Height under Horizon and its Width otherwise.
                if (_direction == PrintDirectionEnum.Horizon)
                {
                    fun = delegate(double h)
                    {
                        if (_isInch) h *= inchNum;
                        return new Size(this._selected.Size.Height, h);
                    };
                }
                else
                {
                    fun = delegate(double h)
                    {
                        if (_isInch) h *= inchNum;
                        return new Size(this._selected.Size.Width, h);
                    };
                }
                SetCustomDesignAreaSize(value, fun, _height);
            }
        }

        /// <summary>
        /// Only the custom area can be sized by hand, and only presets can be rotated (see
        /// IsEnabledPrintDirection). The Selected setter raises both names when the choice changes.
        /// </summary>
        public bool IsEnabledWidthHeight
        {
            get
            {
                return IsCustom();
            }
        }

        /// <summary>
        /// The constructor replaces this value with the direction judged from the passed-in area.
        /// </summary>
        private PrintDirectionEnum _direction = PrintDirectionEnum.Vertical;

        public PrintDirectionEnum Direction
        {
            get { return _direction; }
            // The size is rebuilt from the preference entry, not from the current size, so
            // repeated toggles never accumulate. For example, entry 420x594 gives 594x420 for
            // Horizon and 420x594 otherwise. If the id is not among the preferences, the new
            // direction is kept but the size is left as it is and nothing is notified.
            set
            {
                if (_direction == value) return;
                _direction = value;

                DesignAreaProperty dsp;
                if (!SearchDesignAreaProperty(_selected.PropertyId, out dsp)) return;

                if (_direction == PrintDirectionEnum.Horizon)
                {
                    _selected.Size = new Size(dsp.Size.Height, dsp.Size.Width);
                }
                else
                {
                    _selected.Size = new Size(dsp.Size.Width, dsp.Size.Height);
                }

                SendPropertyChanged("Direction", "Width", "Height");
            }
        }

        public bool IsEnabledPrintDirection
        {
            get
            {
                return !IsCustom();
            }
        }

        public ObservableCollection<DesignAreaProperty> PresetDesignAreas { get; set; }

        public NewProjectViewModel(DesignAreaProperty current)
        {
            // Each preference area is cloned and given nameHelper. nameHelper maps a key to its
            // DesignAreaName text, and First() throws for an unknown key.
            PresetDesignAreas = new ObservableCollection<DesignAreaProperty>();
            Func<string, string> nameHelper = x =>
              new StringTableHolder("DesignAreaName")
                  .Where(y => y.Key == x).First().Value;

            foreach (var p in DataPool.DataPool.Instance.Preference.DesignAreas)
            {
                var pTemp = p.Clone() as DesignAreaProperty;
                pTemp.NameHelper = nameHelper;
                PresetDesignAreas.Add(pTemp);
            }

            _projectName = new StringTableHolder("NewProjectDefault")
                .Where(y => y.Key == "Name")
                .First().Value;

            // current must not be null, because its PropertyId and Size are read here. The _width
            // and _height strings set here are overwritten by the getters' formatting on first
            // read.
            _current = current;
            _selected = current;
            _width = this._current.Size.Width.ToString();
            _height = this._current.Size.Height.ToString();
            _direction = JudgePrintDirection(this._current.PropertyId,
                this._current.Size);
        }

        /// <summary>
        /// Text that does not parse as a double is dropped silently. Parsing uses the current
        /// culture, so "8,5" and "8.5" depend on the system settings.
        /// </summary>
        private void SetCustomDesignAreaSize(string str, Func<double, Size> func,
            string target)
        {
            double num;
            if (!double.TryParse(str, out num)) return;
            target = str;
            if (_selected.PropertyId == (int)DesignAreaEnum.Custom)
            {
                _selected.Size = func(double.Parse(target));
            }
        }

        private bool IsCustom()
        {
            // A null selection counts as not custom, so both enable flags then fall back to
            // presets.
            if (this.Selected == null) return false;
            if (this.Selected.PropertyId == (int)DesignAreaEnum.Custom)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unknown ids and the custom id give NoDefined. A size that differs from the preset is taken as
        /// landscape, so any custom-looking size of a preset reads as Horizon.
        /// </summary>
        private PrintDirectionEnum JudgePrintDirection(int id, Size src)
        {
            // For example, with a preference entry of 420x594, a size of 420x594 gives Vertical
            // and 594x420 gives Horizon.
            DesignAreaProperty target;
            if(!SearchDesignAreaProperty(id,out target))
                return PrintDirectionEnum.NoDefined;

            if (id == (int)DesignAreaEnum.Custom) return PrintDirectionEnum.NoDefined;

            if (!src.Equals(target.Size))
            {
                return PrintDirectionEnum.Horizon;
            }
            return PrintDirectionEnum.Vertical;
        }

        /// <summary>
        /// Takes the first preference area with the id. When none matches, it returns false and
        /// result stays null.
        /// </summary>
        private bool SearchDesignAreaProperty(int id, out DesignAreaProperty result)
        {
            result = null;
            var target = DataPool.DataPool.Instance.Preference.DesignAreas
                .Where(x => x.PropertyId == id);

            if (target.Count() <= 0) return false;

            result = target.First();
            return true;
        }

        /// <summary>
        /// Only SheetSize raises a change notice on the singleton; the area id and project name are
        /// set silently.
        /// </summary>
        public void ApplyDesignArea()
        {
            MasterDesignViewModel mdvModel = MasterDesignViewModel.GetInstance();
            mdvModel.SheetSize = _selected.Size;
            mdvModel.DesignAreaPropertyID = _selected.PropertyId;
            mdvModel.ProjectName = _projectName;
        }
    }
}
namespace GalvaVan.ViewModel
{
    public class MasterDesignViewModel  : BasePageViewModel , IDesignGeneral , IDesignArea
    {
        /// <summary>
        /// Created lazily by GetInstance; the private constructor makes that call the only way to
        /// get an instance.
        /// </summary>
        private static MasterDesignViewModel singleton = null;
        private int _designAreaPropertyID = 0;
        /// <summary>
        /// The sheet size and name keep these defaults until ApplyDesignArea sets them.
        /// </summary>
        private Size _sheetSize = new Size(420, 594);
        private string _projectName = "新規プロジェクト";
        private DesignCommandsGovernor _designCommands = null;

        /// <summary>
        /// The AddRecent methods keep each list at most 8 long, newest last.
        /// </summary>
        public List<Color> RecentFillColors = new List<Color>();
        public List<Color> RecentLineColors = new List<Color>();
        public Color LastFillColor;
        public Color LastLineColor;
        public Action SetGrid;

        /// <summary>
        /// Static, so every reference to the selection sees one shared collection, and the
        /// SelectedDocument setter replaces it for all of them.
        /// </summary>
        private static ObservableCollection<XElement> _selectedXElements = new ObservableCollection<XElement>();
        private static ObservableCollection<GraphicContextBar> _selectedContextBar = new ObservableCollection<GraphicContextBar>();

        private MasterDesignViewModel()
        {

        }
        public static MasterDesignViewModel GetInstance()
        {
            if (singleton == null)
            {
                singleton = new MasterDesignViewModel();
            }
            return singleton;
        }

        #region --オブジェクト選択系の処理--

        public ObservableCollection<XElement> SelectedDocument
        {
            get { return _selectedXElements; }
            set { _selectedXElements = value; }
        }
        /// <summary>
        /// 選択したXElementをリストに登録する
        /// </summary>
        /// <returns>登録できた時true</returns>
        public bool AddSelectedDocument(XElement x)
        {
            // Elements already selected, locked elements and invisible elements are refused, and
            // the method returns false without touching the tree or the toolbar.
            if (_selectedXElements.Contains(x) ||
                XElementUtility.XParserBool(x, "IsLocked") ||
                !XElementUtility.XParserBool(x, "IsVisible"))
            {
                return false;
            }
            _selectedXElements.Add(x);

            // The matching tree node is marked selected and added to SelectedNode once, so tree
            // and canvas selection stay in step.
            var node = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.GetDesignObjectNode(XElementUtility.XParserInt(x, "PropertyId"));
            if (node != null && !MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode.Contains(node))
            {
                node.IsSelected = true;
                MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode.Add(node);
            }
            // Selecting one group member pulls in the rest of its group; see AddGroupingObjects.
            AddGroupingObjects(XElementUtility.GetXElemnetPropertyId(x));

            GraphicToolbarUtility.NotifyUpdateStates();
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SendPropertyChanged("IsEnableOverlap");

            return true;
        }

        private void AddGroupingObjects(string id)
        {
            // Finds the group whose Graphics list holds this id; without one, the selection stays
            // a single element.
            var group_bundle = XElementUtility.
                GetOrgnaizer("Group", "Graphics", id);

            if(group_bundle==null) return;

            var group_targets = XElementUtility.GetElements<int>(group_bundle, x => int.Parse(x.Value), "Graphics", "int");

            // A group with fewer than two members adds nothing.
            if (group_targets == null ||
                group_targets.Count() < 2) return;

            //ここで選択したオブジェクトが既に含まれているか検索する
            foreach (var otehrId in group_targets)
            {
                // First() throws if a group member id has no element in ShapesDocument. Members
                // added here skip the locked and visible checks of AddSelectedDocument.
                var target = MasterDesignDataModel.GetInstance().ShapesDocument
                .Where(y => XElementUtility.GetXElemnetPropertyId(y) == otehrId.ToString()).First();
                if (!_selectedXElements.Contains(target))
                {
                    _selectedXElements.Add(target);

                    var node = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.GetDesignObjectNode(XElementUtility.XParserInt(target, "PropertyId"));
                    if (node != null && !MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode.Contains(node))
                    {
                        node.IsSelected = true;
                        MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode.Add(node);
                    }
                }
            }
            // Setting IsDecorate false and then true forces a false-to-true change on every
            // member, including members that were already selected.
            foreach (var otehrId in group_targets)
            {
                var target = MasterDesignDataModel.GetInstance().ShapesDocument
                    .Where(y => XElementUtility.GetXElemnetPropertyId(y) == otehrId.ToString()).First();
                XElementUtility.SetXElementIsDecorate(target, false);
                XElementUtility.SetXElementIsDecorate(target, true);
            }
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SendPropertyChanged("IsEnableOverlap");
        }

        /// <summary>
        /// 選択したXElementをリストから消す
        /// </summary>
        public void RemoveSelectedDocument(XElement x)
        {
            // Only this element is removed, not the other members of its group, and an element
            // that is not selected is ignored.
            if (!_selectedXElements.Contains(x)) return;
            _selectedXElements.Remove(x);

            var node = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.GetDesignObjectNode(XElementUtility.XParserInt(x, "PropertyId"));
            if (node != null)
            {
                node.IsSelected = false;
                MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode.Remove(node);
            }

            GraphicToolbarUtility.NotifyUpdateStates();
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SendPropertyChanged("IsEnableOverlap");
        }

        /// <summary>
        /// リストを空にする
        /// </summary>
        public void ClearSelectedDocument()
        {
            // Unlike add and remove, clearing does not call
            // GraphicToolbarUtility.NotifyUpdateStates.
            _selectedXElements.Clear();
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode.
                ForEach(f => { f.IsSelected = false; });
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode.Clear();

            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SendPropertyChanged("IsEnableOverlap");
        }

        public bool IsMultiSelected()
        {
            bool ismulti = false;
            if (_selectedXElements.Count > 1) { ismulti = true; }
            return ismulti;
        }

        /// <summary>
        /// リストに登録してある数を返します
        /// </summary>
        public int DocumentsCount()
        {
            return _selectedXElements.Count;
        }
        #endregion

        #region --コンテキストバー系の処理--

        public ObservableCollection<GraphicContextBar> SelectedGraphicContextBar
        {
            get { return _selectedContextBar; }
            set { _selectedContextBar = value; }
        }
        public void SelectContextBar(string key)
        {
            // The bar list is cleared first, so an empty selection or an unknown key leaves no
            // bar. The bar is initialized with the first selected element.
            this.SelectedGraphicContextBar.Clear();
            if(this.SelectedDocument.Count<1) return;

            if (GraphicContextBarDictionary.Instance.ContainsKey(key))
            {
                this.SelectedGraphicContextBar.Add(GraphicContextBarDictionary.Instance[key]);
                this.SelectedGraphicContextBar[0].InitializedContextBar(this.SelectedDocument[0]);
            }
        }
        public void SelectContextBar(XElement elem)
        {
            this.SelectedGraphicContextBar.Clear();
            if (this.SelectedDocument.Count < 1) return;

            int itemCount = this.SelectedDocument.Count;

            // A single selected Group uses its own type name; only a multi-selection forces the
            // Group bar.
            string groupName = XElementUtility.GetXGraphicTypeName(elem);
            
            //選択したオブジェクトが2つ以上あって、かつ、Groupであるならば、コンテキストバーはGroupで確定する。
            if (itemCount > 1 && elem.Name.LocalName == "Group")
            {
                groupName = GraphicContextBarDictionary.Instance.Group;
            }

            if (GraphicContextBarDictionary.Instance.ContainsKey(groupName))
            {
                this.SelectedGraphicContextBar.Add(GraphicContextBarDictionary.Instance[groupName]);
                this.SelectedGraphicContextBar[0].InitializedContextBar(elem);
            }
        }
        #endregion

        /// <summary>
        /// Only SheetSize raises a change notice among these three properties.
        /// </summary>
        public Size SheetSize
        {
            get
            {
                return _sheetSize;
            }
            set
            {
                _sheetSize = value;
                SendPropertyChanged("SheetSize");
            }
        }
        public int DesignAreaPropertyID
        {
            get
            {
                return _designAreaPropertyID;
            }
            set
            {
                _designAreaPropertyID = value;
            }
        }
        public string ProjectName
        {
            get
            {
                return _projectName;
            }
            set
            {
                _projectName = value;
            }
        }

        public Action ShowProcessWindow
        {
            get;
            set;
        }
        public void InitializedCommands()
        {
            _designCommands = DesignCommandsGovernor.Instance;
        }
        /// <summary>
        /// Binds the governor's DesignCommands list to elem.
        /// </summary>
        public void InitializedCommnadBinding(UIElement elem, params UIElement[] buttons)
        {
            InitializedCommands();
            var list = DesignCommandsGovernor.Instance.DesignCommands;
            CommnadBinder.SetCommandsBinding(elem, list);
        }
        /// <summary>
        /// A colour already in the list is moved to the end, and the oldest entries are dropped
        /// from the front. For example, 8 distinct colours plus a new one make 9, so the first is
        /// removed; re-adding an existing colour keeps the count the same.
        /// </summary>
        public void AddRecentFillColor(Color color)
        {
            int length = RecentFillColors.Count;
            for (int i = 0; i < length; i++)
            {
                if (color == RecentFillColors[i])
                {
                    RecentFillColors.RemoveAt(i);
                    break;
                }
            }
            RecentFillColors.Add(color);
            length = RecentFillColors.Count;
            for (int i = 0; i < length - 8; i++)
            {
                RecentFillColors.RemoveAt(0);
            }
        }
        /// <summary>
        /// Uses the same move-to-end and 8-entry rules as AddRecentFillColor.
        /// </summary>
        public void AddRecentLineColor(Color color)
        {
            int length = RecentLineColors.Count;
            for (int i = 0; i < length; i++)
            {
                if (color == RecentLineColors[i])
                {
                    RecentLineColors.RemoveAt(i);
                    break;
                }
            }
            RecentLineColors.Add(color);
            length = RecentLineColors.Count;
            for (int i = 0; i < length - 8; i++)
            {
                RecentLineColors.RemoveAt(0);
            }
        }
        public void NotifySetGrid()
        {
            // Does nothing until some caller assigns SetGrid.
            if (SetGrid != null)
            {
                SetGrid.Invoke();
            }
        }

    }
}
