using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Thumbs
{
    /// <summary>
    /// The handle of a curve anchor: dragging it moves the anchor (with the other selected anchors)
    /// and the curve follows; one drag is one undo step.
    /// </summary>
    public class AnchorThumb : Thumb
    {
        /// <summary>
        /// The anchor control this thumb belongs to; its DataContext is the anchor element.
        /// </summary>
        public AnchorPoints AnchorGraphic { get; set; }

        public AnchorThumb() : base()
        {
            this.DragStarted += new DragStartedEventHandler(AnchorThumb_DragStarted);
            this.DragDelta += new DragDeltaEventHandler(AnchorThumb_DragDelta);
            this.DragCompleted += new DragCompletedEventHandler(AnchorThumb_DragCompleted);
        }

        private void AnchorThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            if (GetCurveGraphic() == null) return;

            // The document is saved before the change so that DragCompleted can push it to undo
            // or discard it.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
        }

        private void AnchorThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var curve = GetCurveGraphic();
            if (curve == null) return;

            var moved = GetMovedAnchors();
            foreach (var anchor in moved)
            {
                XElementUtility.OffsetXElementTopLeft(anchor, new Point(e.HorizontalChange, e.VerticalChange));
            }

            // On a closed curve the first and last anchors lie on one point, so an end that moved
            // takes the other end along.
            foreach (var anchor in moved)
            {
                if (anchor.Parent == null || !XElementUtility.XParserBool(anchor.Parent, "IsClosed")) continue;

                XElement other = null;
                if (anchor.PreviousNode == null) other = anchor.Parent.LastNode as XElement;
                else if (anchor.NextNode == null) other = anchor.Parent.FirstNode as XElement;
                if (other == null || other == anchor || moved.Contains(other)) continue;

                XElementUtility.SetXElementTopLeft(other, XElementUtility.GetXElementTopLeft(anchor));
            }

            curve.exp.UpdateTarget();
            curve.GenerateGraphicRender();
        }

        private void AnchorThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var curve = GetCurveGraphic();
            if (curve == null) return;

            // The curve's box and position are refit to the moved anchors.
            curve.SetGeometryBounds(true);

            if (e.VerticalChange != 0 || e.HorizontalChange != 0)
            {
                MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            }
            else
            {
                MasterDesignDataModel.GetInstance().ClearPreviousDocument();
            }
        }

        /// <summary>
        /// The selected anchors, or this anchor alone when it is not among them.
        /// </summary>
        private List<XElement> GetMovedAnchors()
        {
            var own = (AnchorGraphic != null ? AnchorGraphic.DataContext : DataContext) as XElement;
            var selected = CurveGraphic.SelectAnchorList
                .Select(x => x.DataContext as XElement)
                .Where(x => x != null)
                .Distinct()
                .ToList();
            if (own != null && !selected.Contains(own))
            {
                return new List<XElement> { own };
            }
            return selected;
        }

        private CurveGraphic GetCurveGraphic()
        {
            if (SelectorUtility.Instance.SelectedItems.Count < 1) return null;
            return SelectorUtility.Instance.GetCurveGraphic(0);
        }
    }
}
