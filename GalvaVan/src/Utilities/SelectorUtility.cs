using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Adorners;
using GalvaVan.Dictionary;
using GalvaVan.Graphic;
using GalvaVan.ViewModel;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Holds the graphics selected on the design canvas and creates, swaps and removes the
    /// adorner each selected graphic shows (kept in Graphic.adorner).
    /// </summary>
    public class SelectorUtility
    {
        private static readonly SelectorUtility singleton = new SelectorUtility();

        /// <summary>
        /// Graphics whose rotate/slant adorner was hidden while AdornerJudge was raised; they get
        /// the same kind back when shown again.
        /// </summary>
        private readonly HashSet<Graphic.Graphic> _rotateJudged = new HashSet<Graphic.Graphic>();

        private SelectorUtility()
        {
            SelectedItems = new List<Graphic.Graphic>();
            GraphicItems = new List<Graphic.Graphic>();
        }

        public static SelectorUtility Instance
        {
            get { return singleton; }
        }

        public static SelectorUtility GetInstance()
        {
            return singleton;
        }

        /// <summary>
        /// Graphics selected for editing (curves in point editing, text in caret editing).
        /// </summary>
        public List<Graphic.Graphic> SelectedItems { get; private set; }

        /// <summary>
        /// Anchor elements to select again once their AnchorPoints controls are loaded.
        /// </summary>
        public List<XElement> SelectedAnchors { get; set; }

        /// <summary>
        /// Graphics found for an element by StayGraphicItems.
        /// </summary>
        public List<Graphic.Graphic> GraphicItems { get; private set; }

        /// <summary>
        /// PropertyId of a curve to select as soon as it is loaded; 0 means none.
        /// </summary>
        public int CaptureID { get; set; }

        /// <summary>
        /// Raised while a graphic's decoration is switched off and on only to refresh it; the
        /// adorner kind is then kept.
        /// </summary>
        public bool AdornerJudge { get; set; }

        public void AddSelectedItem(Graphic.Graphic graphic)
        {
            if (graphic == null || SelectedItems.Contains(graphic)) return;
            SelectedItems.Add(graphic);
        }

        /// <summary>
        /// Removes the decoration of every element, empties the document selection and the
        /// selected graphics.
        /// </summary>
        public void UnSelectedAllItems()
        {
            foreach (XElement xml in MasterDesignDataModel.GetInstance().DesignDocument.ToList())
            {
                if (XElementUtility.GetXElementIsDecorate(xml))
                    XElementUtility.SetXElementIsDecorate(xml, false);
                if (XElementUtility.GetXElementIsEditDecorate(xml))
                    XElementUtility.SetXElementIsEditDecorate(xml, false);
            }
            ClearMasterDesignSelectedDocument();
            SelectedItems.Clear();
        }

        public void ClearMasterDesignSelectedDocument()
        {
            MasterDesignViewModel.GetInstance().ClearSelectedDocument();
        }

        public void ClearGraphicItems()
        {
            GraphicItems.Clear();
        }

        /// <summary>
        /// Replaces GraphicItems with the loaded graphic showing the element.
        /// </summary>
        public void StayGraphicItems(XElement xml)
        {
            GraphicItems.Clear();
            var graphic = FindGraphic(xml);
            if (graphic != null) GraphicItems.Add(graphic);
        }

        public bool IsVectorGraphic(UIElement element)
        {
            var xml = (element as FrameworkElement)?.DataContext as XElement;
            if (xml == null) return false;
            return XElementUtility.IsVectorGraphic(xml);
        }

        public PointCollection GetPointCollection(Graphic.Graphic graphic)
        {
            return graphic.GetGraphicPoints();
        }

        public CurveGraphic GetCurveGraphic(int index)
        {
            return SelectedItems[index] as CurveGraphic;
        }

        public T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            return BezierUtilty.FindVisualChild<T>(obj);
        }

        #region Adorners

        /// <summary>
        /// Resize handles (star depth handles for a star), or the rotate/slant handles again when
        /// the graphic only gets its decoration refreshed.
        /// </summary>
        public void ShowFundamentalAdorner(Graphic.Graphic graphic)
        {
            if (_rotateJudged.Remove(graphic))
            {
                SetAdorner(graphic, new RotateSlantAdorner(graphic));
                return;
            }
            SetAdorner(graphic, CreateFundamentalAdorner(graphic));
        }

        public void ShowGroupResizeAdorner(Graphic.Graphic graphic)
        {
            SetAdorner(graphic, new GroupResizeAdorner(graphic));
        }

        public void ShowComplexAdorner(Graphic.Graphic graphic)
        {
            SetAdorner(graphic, new ComplexAdorner(graphic));
        }

        /// <summary>
        /// Anchor editing for a curve, caret editing for a text.
        /// </summary>
        public void ShowEditAdorner(Graphic.Graphic graphic)
        {
            if (graphic is CurveGraphic)
            {
                // The toolbar's Point mode comes here without CurveGraphicUtility.EditMode: the
                // curve gets its anchors and, once its move thumb exists, its hit path as there.
                var curve = (CurveGraphic)graphic;
                if (curve.AnchorList.Count == 0) curve.CreateAnchorList();
                if (curve.MoveThumb != null) curve.ActiveHittestPath();
                SetAdorner(graphic, new CurveAdorner(graphic));
            }
            else if (graphic is TextGraphic)
            {
                var textEdit = new TextEditAdorner(graphic);
                SetAdorner(graphic, textEdit);
                textEdit.ChildrenFocus();
            }
        }

        public void HideAdorner(Graphic.Graphic graphic)
        {
            if (graphic.adorner is CurveAdorner || graphic.adorner is TextEditAdorner) return;
            if (AdornerJudge && graphic.adorner is RotateSlantAdorner)
                _rotateJudged.Add(graphic);
            RemoveAdorner(graphic);
        }

        public void HideEditAdorner(Graphic.Graphic graphic)
        {
            if (graphic.adorner is CurveAdorner || graphic.adorner is TextEditAdorner)
                RemoveAdorner(graphic);
        }

        /// <summary>
        /// A second click on a selected graphic swaps resize handles for rotate/slant handles and
        /// back.
        /// </summary>
        public void TransitionFundamentalAdorner(Graphic.Graphic graphic)
        {
            var current = graphic.adorner;
            // A group is turned, not slanted (its members would not follow a slant).
            if (current is ResizeAdorner && graphic is GroupGraphic)
                SetAdorner(graphic, new GroupRotateAdorner(graphic));
            else if (current is ResizeAdorner || current is StarResizeAdorner)
                SetAdorner(graphic, new RotateSlantAdorner(graphic));
            else if (current is RotateSlantAdorner)
                SetAdorner(graphic, CreateFundamentalAdorner(graphic));
            else if (current is GroupResizeAdorner)
                SetAdorner(graphic, new GroupRotateAdorner(graphic));
            else if (current is GroupRotateAdorner)
                SetAdorner(graphic, new GroupResizeAdorner(graphic));
        }

        /// <summary>
        /// Swaps the adorner of the graphic showing the (group) element.
        /// </summary>
        public void ForceChangeAdorner(XElement xml)
        {
            var graphic = FindGraphic(xml);
            if (graphic == null) return;
            TransitionFundamentalAdorner(graphic);
        }

        private Adorner CreateFundamentalAdorner(Graphic.Graphic graphic)
        {
            if (graphic is StarGraphic)
                return new StarResizeAdorner(graphic);
            return new ResizeAdorner(graphic);
        }

        private void SetAdorner(Graphic.Graphic graphic, Adorner adorner)
        {
            RemoveAdorner(graphic);
            graphic.adorner = adorner;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(graphic);
            if (layer != null)
            {
                layer.Add(adorner);
                return;
            }

            // Not in a visual tree yet: the adorner joins the layer once the graphic is loaded,
            // unless it was replaced meanwhile.
            RoutedEventHandler loaded = null;
            loaded = (s, e) =>
            {
                graphic.Loaded -= loaded;
                if (graphic.adorner != adorner) return;
                AdornerLayer.GetAdornerLayer(graphic)?.Add(adorner);
            };
            graphic.Loaded += loaded;
        }

        private void RemoveAdorner(Graphic.Graphic graphic)
        {
            if (graphic.adorner == null) return;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(graphic);
            if (layer != null) layer.Remove(graphic.adorner);
            graphic.adorner = null;
        }

        #endregion

        private Graphic.Graphic FindGraphic(XElement xml)
        {
            return SwitchHitTestDictionary.Instance.Keys
                .FirstOrDefault(g => g.IsLoaded && g.DataContext == xml);
        }
    }
}
