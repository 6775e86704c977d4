/*
 * Backs one design tab: it loads a design from the data pool into a flat collection of XML
 * elements, writes edits back, and hands its state to the shared master models when the tab
 * becomes active. Loading adds layer and group elements level by level, with each level's child
 * ids choosing the next query, then one element per graphic. Activate copies the collection, sheet
 * size and area id into the master singletons. ReplaceDataPool takes the master's collection back
 * and writes each graphic element into its matching property. The drawing tool, grid spacing and
 * grid type live in shared static or preference state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.ComponentModel;
using System.Globalization;
using DataPool.Common;
using DataPool.Graphic;
using DataPool.Project;
using GalvaVan.Collections;
using GalvaVan.Common;
using GalvaVan.Commands;
using GalvaVan.CursorsDeliverer;
using GalvaVan.Dictionary;
using GalvaVan.Queries;
using GalvaVan.States;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.ViewModel
{
    public class DesignPageViewModel : BasePageViewModel,IDesignGeneral,IDesignArea,IZoomValue,IBorderThickness
    {
        #region Public Field

        public const double DefaultBorderThickness = 1.0;
        public bool IsEdited { get; set; }
        #endregion
        #region Private Field
        private DesignObservableCollection _shapesDocument;
        private int _designID;
        private ObjectManagerViewModel _objectManageViewModel;
        private Size _sheetSize;
        private bool _isGridVisiblity;
        private System.Windows.Thickness _borderThickness;
        private double _zoom;
        #endregion
        #region Accesser
        public int DesignID {
            get{ return this._designID;}
        }
        public ObjectManagerViewModel ObjectManagerViewModel {
            get { return this._objectManageViewModel; }
        }
        #endregion
        /// <summary>
        /// Set by the background write-back once ReplaceDataPoolProc returns; starts unsignalled.
        /// </summary>
        private ManualResetEvent mre = new ManualResetEvent(false);
        /// <summary>
        /// Order matters: CreateDesignXElement fills _shapesDocument before the object manager is
        /// built on it. Sheet size and area id come from the design's data pool property, and zoom
        /// starts at 1.0 with the grid hidden and the page unedited.
        /// </summary>
        public DesignPageViewModel(int designID) {
            this._designID = designID;
            CreateDesignXElement( designID );
            this._objectManageViewModel = new ObjectManagerViewModel(this._shapesDocument);
            this._objectManageViewModel.CreateDesignObjectTreeNode( designID );
            var dp = DataPool.DataPool.Instance.DesignProperties.FindProperty( designID );
            DesignAreaPropertyID = dp.DesignAreaID;
            SheetSize = dp.DesignAreaSize;
            this._borderThickness = new Thickness( DefaultBorderThickness );
            this._isGridVisiblity = false;
            this._zoom = 1.0;
            IsEdited = false;
        }

        public void SendShapesDocument() {
            MasterDesignDataModel.GetInstance().Initilaize(this._designID,this._shapesDocument,this._objectManageViewModel);
        }
        public Size SheetSize {
            get { return this._sheetSize; }
            set {
                this._sheetSize = value;
                SendPropertyChanged("SheetSize");
            }
        }
        public int DesignAreaPropertyID { get; set; }          /*Table Id for DesignArea */

        #region Functions
        /// <summary>
        /// Always starts a fresh collection. Fixed layers list their flexible layer ids, which
        /// select the flexible layers, whose group ids select the groups; e.g. fixed layer children
        /// [5, 6] query FlexibleLayer.Get([5, 6]). Groups are skipped when no flexible layer child
        /// id was found. A null design query returns with only the layers added.
        /// </summary>
        private void CreateDesignXElement(int designID) {
            var resultqueries = Design.Get( designID );
            this._shapesDocument = new DesignObservableCollection();
            var fixedLayerChildList = CreatePresentationLayer<FixedLayerProperty>( "FixedLayer", "FlexibleLayers", FixedLayer.Get( designID ) );
            var flexiblelayerChildList = CreatePresentationLayer<FlexibleLayerProperty>( "FlexibleLayer", "Groups", FlexibleLayer.Get( fixedLayerChildList ) );
            if ( flexiblelayerChildList.Count != 0 ) {
                CreatePresentationLayer<GroupProperty>( "Group", "Graphics", Group.Get( flexiblelayerChildList ) );
            }
            if ( resultqueries == null ) 
                return;
            
            foreach (var r in resultqueries) {
                // Each result nests four parts in head/tail pairs. The graphic property at
                // head.head.tail supplies the type name, and it is converted together with the
                // other three parts into one element; a null conversion is skipped.
                var xml = XElementReplaceUtility.ConvertTo( (((((r.head as StockQuery).head as StockQuery).tail as GraphicProperty).GraphicTypeName)), ((r.head as StockQuery).head as StockQuery).tail, (r.head as StockQuery).tail, (r.tail as StockQuery).tail);
                if ( xml != null ) {
                    AddConcreteAtribute( ref xml );
                    _shapesDocument.SimpleAdd( xml );
                }
            }
        }
        /// <summary>
        /// Turns each item into an element, removes any list already carried under elementname at
        /// any depth, and rebuilds it from the item's concrete ids as int children. Returns all
        /// child ids in item order, e.g. items with [1, 2] and [3] give [1, 2, 3], which the caller
        /// uses to query the next level.
        /// </summary>
        private List<int> CreatePresentationLayer<T>( string typename, string elementname, IEnumerable<T> _items ) where T : IRWorksProperty, IConcreteObjectList, IVisible,IName,new() {
            var concreteItemsId = new List<int>();
            foreach (var item in _items) {
                var xml = XElementReplaceUtility.ConvertTo( typename, item );
                xml.Descendants( elementname ).Remove();
                var xmlIdList = item.GetConcreteObjectList();
                var xmlIds = new XElement(elementname);
                foreach (var xmlid in xmlIdList) {
                    xmlIds.Add(new XElement("int", xmlid));
                }
                xml.Add(xmlIds);
                // Group elements get their bounds rebuilt from the group's boundary list, plus the
                // same decoration flags that graphics get.
                if (item is GroupProperty) {
                    xml.Descendants("Bounds").Remove();
                    var boundaries = (item as GroupProperty).GetBoundaryList();
                    AddGroupingBound(boundaries, ref xml);
                    AddConcreteAtribute(ref xml);
                }
                _shapesDocument.SimpleAdd( xml );
                concreteItemsId.AddRange( xmlIdList );
            }
            return concreteItemsId;
        }
        /// <summary>
        /// Each rectangle becomes one Bound child holding its string form; an empty list still adds
        /// an empty Bounds element.
        /// </summary>
        private void AddGroupingBound(List<Rect> list, ref XElement elm) {
            var xb = new XElement("Bounds");
            foreach (var r in list) {
                xb.Add( new XElement("Bound", r) );
            }
            elm.Add( xb );
        }
        
        /// <summary>
        /// Both flags start false; XElement.Add throws InvalidOperationException if either
        /// attribute already exists, so this runs once per element.
        /// </summary>
        private void AddConcreteAtribute(ref XElement element) {
            element.Add( new XAttribute( "IsDecorate", false ) );
            element.Add( new XAttribute( "IsEditDecorate", false ) );
        }

        /// <summary>
        /// Wraps the write-back in a wait cursor.
        /// </summary>
        public void ReplaceDataPool() {
            
            CursorController.Instance.SetWaitCursor();
            // A text still being typed has its text written to its element only when the edit
            // ends (Save by key or menu leaves the editor's focus): the edit is ended first.
            foreach (var text in SelectorUtility.Instance.SelectedItems.OfType<GalvaVan.Graphic.TextGraphic>().Where(x => x.adorner is GalvaVan.Adorners.TextEditAdorner).ToList())
                (text.adorner as GalvaVan.Adorners.TextEditAdorner)._textBox_LostFocus(null, null);
            ReplaceDataPoolProc();
            CursorController.Instance.ClearCursor();
        }

        /// <summary>
        /// Worker-thread variant of the write-back: the culture set inside ReplaceDataPoolProc then
        /// applies to the worker thread, and mre is signalled afterwards.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
            
            ReplaceDataPoolProc();
            mre.Set();
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
        }
        /// <summary>
        /// Takes the thread culture from the language preference but swaps in a culture-invariant
        /// number format, so numbers parse and print with a period decimal in every language. It
        /// then adopts the master document as this page's collection and pushes the object manager
        /// data before matching graphics.
        /// </summary>
        private void ReplaceDataPoolProc() {
            var cultureInfo = new CultureInfo(DataPool.DataPool.Instance.Preference.Language);
            cultureInfo.NumberFormat = new NumberFormatInfo();
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
            
            this._shapesDocument = MasterDesignDataModel.GetInstance().DesignDocument;
            this._objectManageViewModel.SendDataPool( this._designID );
            this._objectManageViewModel.SelectedNode.Clear();
            var resultqueries = Design.Get( this._designID );
            if ( resultqueries == null )return;
            // Layer and group elements are excluded. Each remaining element must carry a
            // PropertyId attribute and is written into the first result whose graphic property has
            // that id, or skipped when none matches.
            foreach (var se in _shapesDocument.Where(s => s.Name.LocalName != "FixedLayer" && s.Name.LocalName != "FlexibleLayer" && s.Name.LocalName != "Group")) {
                var graphicproperties = resultqueries.Where( x => (((x.head as StockQuery).head as StockQuery).tail as GraphicProperty).PropertyId == int.Parse( se.Attribute("PropertyId").Value ) );
                if ( graphicproperties.Count() != 0 ) {
                    XElementReplaceUtility.ConvertFrom( se, ((graphicproperties.First().head as StockQuery).head as StockQuery).tail, (graphicproperties.First().head as StockQuery).tail, (graphicproperties.First().tail as StockQuery).tail );
                }
            }
        }
               #endregion

        #region IDesignGeneral member implement
        /// <summary>
        /// Stored in the shared preference, so a change applies to every design page, not just this
        /// one.
        /// </summary>
        public Size GridInterval {
            get {  return DataPool.DataPool.Instance.Preference.GridSpacing; }
            set {
                DataPool.DataPool.Instance.Preference.GridSpacing = value;
                SendPropertyChanged("GridInterval");
            }
        }
        public Int32 GridType {
            get {return (Int32)DataPool.DataPool.Instance.Preference.GridType;}
            set {
                DataPool.DataPool.Instance.Preference.GridType = (DataPool.PreferenceProperty.GridTypeEnum)value;
                SendPropertyChanged("GridType");
            }
        }
        public bool IsGridVisiblity {
            get { return this._isGridVisiblity; }
            set
            {
                this._isGridVisiblity = value;
                SendPropertyChanged("IsGridVisiblity");
            }
        }
        #endregion
        #region IBorderThickness member implement

        public Thickness BorderThickness {
            get {
                return this._borderThickness;
            }
            set {
                this._borderThickness = value;
                SendPropertyChanged("BorderThickness");
            }
        }

        #endregion

        #region IZoomValue member implement
        public double Zoom {
            get {
                return _zoom;
            }
            set {
                _zoom = value;
                SendPropertyChanged("Zoom");
            }
        }
        
        #endregion

        #region IDesignTool member implement
        /// <summary>
        /// Reads and writes the static tool state shared by all pages. Setting the same tool does
        /// nothing; otherwise the toolbar state is reset and the selected page and toolbar are told
        /// to refresh.
        /// </summary>
        public DesignToolUtility.DesignToolEnum EnumTool {
            get { return DesignToolUtility.CurrnetState(); }
            set {
                if (DesignToolUtility.SetState(value)) {
                    GraphicToolbarState.Change(0);
                    DesignToolUtility.UpdateDesignToolView();
                }
            }
        }
        #endregion

        /// <summary>
        /// Mouse input and the hit-test dictionary are reset before this page's collection is
        /// pushed into the master model, and the ShapesDocument change is raised only after that
        /// push. Object manager buttons are rebound when any were registered, using indices 0 to 3,
        /// so four are needed. Sheet size and area id are copied to the master view model before
        /// its selection and context bar are cleared.
        /// </summary>
        public override void Activate(UIElement elem) {
            MouseInputUtility.Initilize();
            MasterDesignDataModel.GetInstance().OnMouseInputChanged();
            SwitchHitTestDictionary.Instance.ClearDictionary();//NOTE:Dictionary clear
            this.SendShapesDocument();
            this.UpdateSelectedItem();//NOTE:Output acts on the browser's selection
            MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument","Items");
            if ( ObjectManagerUtility.buttons.Count > 0 )
                MasterDesignDataModel.GetInstance().ObjectManagerViewModel.InitializeButtonCommandBinding( ObjectManagerCommandsGovernor.Instance, ObjectManagerUtility.buttons[0], ObjectManagerUtility.buttons[1], ObjectManagerUtility.buttons[2], ObjectManagerUtility.buttons[3] );
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.InitilizeCurrentNode();
            MasterDesignViewModel.GetInstance().InitializedCommnadBinding(elem,null);
            var dp = DataPool.DataPool.Instance.DesignProperties.FindProperty( this._designID );
            MasterDesignViewModel.GetInstance().SheetSize = dp.DesignAreaSize;
            MasterDesignViewModel.GetInstance().DesignAreaPropertyID = dp.DesignAreaID;
            MasterDesignViewModel.GetInstance().ClearSelectedDocument();
            MasterDesignViewModel.GetInstance().SelectContextBar("");
            Mouse.OverrideCursor = null;//NOTE:Resetting Cursor that output create label
        }

        /// <summary>
        /// Leaves exactly one id selected in the browse page: this design's.
        /// </summary>
        public void UpdateSelectedItem() {
            var baseBrowse = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            baseBrowse.SelectedItems.Clear();
            baseBrowse.SelectedItems.Add( this._designID );
        }
        /// <summary>
        /// Reloads from the data pool queries, so element edits not yet written back by
        /// ReplaceDataPool are dropped, then refreshes the object manager and republishes the new
        /// collection.
        /// </summary>
        public void RefineObjectManageViewModel() {
            CreateDesignXElement( this._designID );
            this._objectManageViewModel.Update(this._designID,this._shapesDocument);
            SendShapesDocument();
            MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument","Items");
        }
    }
}
