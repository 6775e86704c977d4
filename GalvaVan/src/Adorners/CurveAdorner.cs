/*
 * Places one CurveChorme over a ContentControl and passes anchor-selection and handle-visibility
 * requests straight to it. The constructor binds the chrome to the adorned item through
 * DataContext and gives it the inverse of the item's render transform. The chrome is the only
 * entry in the visual collection, so arranging and child lookup both come back to it. Every
 * forwarding method relies on the chrome created in the constructor.
 */
using GalvaVan.Chromes;
using GalvaVan.Graphic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.Adorners
{
    public class CurveAdorner : Adorner
    {
        /// <summary>
        /// Which handles of a selected anchor are shown, numbered as AnchorPoints.ShowMode.
        /// </summary>
        public enum SelectedShowType
        {
            /// <summary>
            /// Each value is taken from AnchorPoints.ShowMode, so an int from either enum can be
            /// cast to the other without changing its meaning.
            /// </summary>
            NoneBoolean = (int)AnchorPoints.ShowMode.None,
            LeftBoolean = (int)AnchorPoints.ShowMode.Front,
            RightBoolean = (int)AnchorPoints.ShowMode.Back,
            BothBoolean = (int)AnchorPoints.ShowMode.Anchor
        }

        /// <summary>
        /// A handle of an anchor, numbered as the chrome's visible scope (1 front, 2 back).
        /// </summary>
        public enum HandleAliasType
        {
            OutHandle = 1,
            InCurveHandle = 2
        }

        /// <summary>
        /// Holds only the chrome; VisualChildrenCount and GetVisualChild read from it, so it is
        /// filled in the constructor before WPF asks for children.
        /// </summary>
        private VisualCollection visuals;
        private CurveChorme chrome;

        protected override int VisualChildrenCount
        {
            get { return this.visuals.Count; }
        }

        public CurveAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            this.SnapsToDevicePixels = true;
            this.chrome = new CurveChorme();
            this.chrome.DataContext = designerItem;
            // Transform.Inverse gives null for a non-invertible transform, and the cast gives null
            // if the inverse is not a Transform, so the chrome may get null here.
            this.chrome.InverseTransform = designerItem.RenderTransform.Inverse as Transform;
            this.visuals = new VisualCollection(this);
            this.visuals.Add(this.chrome);
        }
        public void SelectAnchor(XElement xml)
        {
            this.chrome.SelectAnchor(xml);
        }
        public void ClearSelectAnchor()
        {
            this.chrome.ClearSelectAnchor();
        }
        /// <summary>
        /// Scope follows HandleAliasType numbering: 1 for the out handle, 2 for the in-curve
        /// handle.
        /// </summary>
        public void HandleVisilbe(XElement xml, int scope, Visibility visible)
        {
            this.chrome.HandleVisilbe(xml, scope, visible);
        }
        public void ShowSideAnchors(XElement xml, int mode)
        {
            this.chrome.ShowSideAnchors(xml, mode);
        }
        public void ShowFirstAnchors(XElement xml)
        {
            this.chrome.ShowFirstAnchors(xml);
        }
        public void ShowAnchor(XElement xml)
        {
            this.chrome.ShowAnchor(xml);
        }
        public void TransparentFillAnchor(XElement xml)
        {
            this.chrome.TransparentFillAnchor(xml);
        }
        public int GetAnchorIndex(XElement xml)
        {
            return this.chrome.GetAnchorIndex(xml);
        }
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The chrome fills the whole adorner area, and the size is returned unchanged.
            this.chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
        protected override Visual GetVisualChild(int index)
        {
            return this.visuals[index];
        }
    }
}
