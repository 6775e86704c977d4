/*
 * Shows a curve's anchor points and changes how they are shown and selected. Its template holds an
 * ItemsControl named Anchors whose items are the curve's anchor XElements. Each method finds an
 * anchor by looking up the XElement's index in those items, taking the ContentPresenter container
 * at that index and searching it for the AnchorPoints visual. Selection is kept in the shared
 * CurveGraphic.SelectAnchorList, while neighbors that are only shown go into
 * CurveGraphic.ShowAnchorList. The template must be applied and the containers generated before
 * these lookups can find anything.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;


namespace GalvaVan.Chromes
{
    public class CurveChorme: Control
    {
        /// <summary>
        /// Registered with Transform.Identity as its default, so a chrome with no value set applies
        /// no inverse transform.
        /// </summary>
        public static readonly DependencyProperty InverseTransformProperty;

        static CurveChorme()
        {
            CurveChorme.InverseTransformProperty = DependencyProperty.Register("InverseTransform", typeof(Transform), typeof(CurveChorme), new UIPropertyMetadata(Transform.Identity));
            // The control takes its look from the style keyed by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CurveChorme), new FrameworkPropertyMetadata(typeof(CurveChorme)));
        }

        public Transform InverseTransform
        {
            get
            {
                return (Transform)this.GetValue(CurveChorme.InverseTransformProperty);
            }
            set
            {
                this.SetValue(CurveChorme.InverseTransformProperty, value);
            }
        }

        /// <summary>
        /// Deselects every anchor in the shared list and then empties it, so the next selection
        /// starts from nothing.
        /// </summary>
        public void ClearSelectAnchor()
        {
            foreach (AnchorPoints app in CurveGraphic.SelectAnchorList)
            {                
                Selector.SetIsSelected(app, false);                
            }

            CurveGraphic.SelectAnchorList.Clear();
        }

        /// <summary>
        /// Marks the anchor bound to xml as selected with its vertex shown and records it in the
        /// shared list; an xml that is not among the Anchors items is ignored.
        /// </summary>
        public void SelectAnchor(XElement xml)
        {
            ItemsControl ic = this.Template.FindName("Anchors", this) as ItemsControl;
            int index = ic.Items.IndexOf(xml);

            if (index < 0)
            {
                return;
            }

            ContentPresenter contentPresenter = ic.ItemContainerGenerator.ContainerFromIndex(index) as ContentPresenter;
            AnchorPoints anchor = SelectorUtility.Instance.FindVisualChild<AnchorPoints>(contentPresenter);
            anchor.SelectedShow = AnchorPoints.ShowMode.Anchor;
            Selector.SetIsSelected(anchor, true);            
            CurveGraphic.SelectAnchorList.Add(anchor);
        }

        /// <summary>
        /// The scope argument chooses which handles change: Front or Back changes that side alone,
        /// and any other value, including Both (0), changes both.
        /// </summary>
        public void HandleVisilbe(XElement xml, int scope, Visibility visible)
        {
            ItemsControl ic = this.Template.FindName("Anchors", this) as ItemsControl;
            int index = ic.Items.IndexOf(xml);
            ContentPresenter contentPresenter = ic.ItemContainerGenerator.ContainerFromIndex(index) as ContentPresenter;
            AnchorPoints anchor = SelectorUtility.Instance.FindVisualChild<AnchorPoints>(contentPresenter);

            if (scope == (int)VisibleScope.Front)
            {
                anchor.SetFrontHandleVisible(visible);
                return;
            }

            if (scope == (int)VisibleScope.Back)
            {
                anchor.SetBackHandleVisible(visible);
                return;
            }

            anchor.SetFrontHandleVisible(visible);
            anchor.SetBackHandleVisible(visible);
        }

        /// <summary>
        /// Returns -1 when xml is not one of the Anchors items.
        /// </summary>
        public int GetAnchorIndex(XElement xml)
        {
            ItemsControl ic = this.Template.FindName("Anchors", this) as ItemsControl;
            return ic.Items.IndexOf(xml);
        }

        /// <summary>
        /// Shared lookup for the methods below; it returns null when xml is not an item or when no
        /// container has been generated at its index.
        /// </summary>
        private ContentPresenter GetAnchorContentPresenter(XElement xml)
        {
            ItemsControl ic = this.Template.FindName("Anchors", this) as ItemsControl;
            int index = ic.Items.IndexOf(xml);

            if (index < 0)
            {
                return null;
            }

            return ic.ItemContainerGenerator.ContainerFromIndex(index) as ContentPresenter;
        }

        /// <summary>
        /// Shows the handles of the anchors just before and after xml, so with xml at index 4 the
        /// anchors at 3 and 5 are shown. The mode argument limits the sides: 0 shows neither, 2
        /// only the front neighbor, 3 only the back neighbor, and any other value both. A side is
        /// also skipped when xml has no sibling node on that side.
        /// </summary>
        public void ShowSideAnchors(XElement xml,int mode)
        {
            ItemsControl ic = this.Template.FindName("Anchors", this) as ItemsControl;
            int[] siblingIndexes = new int[2];
            int index = ic.Items.IndexOf(xml);

            for (int i = 0; i< 2; i++)
            {
                if (i == 0)
                {
                    siblingIndexes[0] = index - 1;

                    if (!IsShowFront(mode, xml))
                    {
                        continue;
                    }
                }
                else
                {
                    siblingIndexes[1] = index + 1;

                    if (!IsShowBack(mode, xml))
                    {
                        continue;
                    }
                }

                int idx = siblingIndexes[i];

                // Index -1 arises when xml is the first item.
                if (idx < 0)
                {
                    continue;
                }

                ContentPresenter contentPresenter = ic.ItemContainerGenerator.ContainerFromIndex(idx) as ContentPresenter;
                if (contentPresenter == null)
                {
                    continue;
                }
                AnchorPoints anchor = SelectorUtility.Instance.FindVisualChild<AnchorPoints>(contentPresenter);

                // Anchors that are already selected keep their current display.
                if (CurveGraphic.SelectAnchorList.Contains(anchor))
                {
                    continue;
                }

                //顶点设置为不显示
                anchor.SelectedShow = AnchorPoints.ShowMode.None;

                //控制点设置为显示
                if (anchor.IsShowHandle(anchor.frontThumb))
                {
                    anchor.SetFrontHandleVisible(Visibility.Visible);
                }

                if (anchor.IsShowHandle(anchor.backThumb))
                {
                    anchor.SetBackHandleVisible(Visibility.Visible);
                }

                // The neighbor is marked selected but is recorded only in ShowAnchorList, not in
                // SelectAnchorList.
                Selector.SetIsSelected(anchor, true);
                //显示锚点的前、后控制点
                CurveGraphic.ShowAnchorList.Add(anchor);
            }
        }

        /// <summary>
        /// Gives xml's own anchor the same display as a shown neighbor, with the vertex hidden and
        /// the allowed handles visible, but records it in the selection list; an anchor that is
        /// already selected is left unchanged.
        /// </summary>
        public void ShowFirstAnchors(XElement xml)
        {
            ContentPresenter contentPresenter = GetAnchorContentPresenter(xml);

            if (contentPresenter == null)
            {
                return;
            }

            AnchorPoints anchor = SelectorUtility.Instance.FindVisualChild<AnchorPoints>(contentPresenter);

            if (CurveGraphic.SelectAnchorList.Contains(anchor))
            {
                return;
            }

            //顶点设置为不显示
            anchor.SelectedShow = AnchorPoints.ShowMode.None;

            if (anchor.IsShowHandle(anchor.frontThumb))
            {
                anchor.SetFrontHandleVisible(Visibility.Visible);
            }

            if (anchor.IsShowHandle(anchor.backThumb))
            {
                anchor.SetBackHandleVisible(Visibility.Visible);
            }

            Selector.SetIsSelected(anchor, true);
            CurveGraphic.SelectAnchorList.Add(anchor);
        }

        /// <summary>
        /// Makes the same display change as ShowFirstAnchors, but it also applies to anchors that
        /// are already selected and adds the anchor to no list.
        /// </summary>
        public void ShowAnchor(XElement xml)
        {
            ContentPresenter contentPresenter = GetAnchorContentPresenter(xml);

            if (contentPresenter == null)
            {
                return;
            }

            AnchorPoints anchor = SelectorUtility.Instance.FindVisualChild<AnchorPoints>(contentPresenter);

            //顶点设置为不显示
            anchor.SelectedShow = AnchorPoints.ShowMode.None;

            //控制点设置为显示
            if (anchor.IsShowHandle(anchor.frontThumb))
            {
                anchor.SetFrontHandleVisible(Visibility.Visible);
            }

            if (anchor.IsShowHandle(anchor.backThumb))
            {
                anchor.SetBackHandleVisible(Visibility.Visible);
            }

            // A selected anchor is already marked, so only unselected anchors are set here.
            if(!CurveGraphic.SelectAnchorList.Contains(anchor))
            {
                Selector.SetIsSelected(anchor, true);
            }
        }

        /// <summary>
        /// The front side is hidden for mode 0 or 3, and also when xml has no preceding node,
        /// meaning it is the first anchor.
        /// </summary>
        private bool IsShowFront(int mode,XElement xml)
        {
            bool show = true;

            if ((0 == mode) || (3 == mode))
            {
                show = false;
            }

            if (xml.PreviousNode == null)
            {
                show = false;
            }

            return show; ;
        }

        /// <summary>
        /// Mirror of IsShowFront: the back side is hidden for mode 0 or 2, and also when xml has no
        /// following node.
        /// </summary>
        private bool IsShowBack(int mode,XElement xml)
        {
            bool show = true;

            if ((0 == mode) || (2 == mode))
            {
                show = false;
            }

            if (xml.NextNode == null)
            {
                show = false;
            }

            return show; ;
        }

        /// <summary>
        /// Gives the anchor's shape a white fill, and does nothing when no container is found.
        /// </summary>
        public void TransparentFillAnchor(XElement xml)
        {
            ContentPresenter contentPresenter = GetAnchorContentPresenter(xml);

            if (contentPresenter == null)
            {
                return;
            }

            AnchorPoints anchor = SelectorUtility.Instance.FindVisualChild<AnchorPoints>(contentPresenter);
            anchor.anchor.Fill = Brushes.White;
        }

        /// <summary>
        /// Values of HandleVisilbe's scope argument, compared as ints: Both is 0, Front is 1 and
        /// Back is 2.
        /// </summary>
        private enum VisibleScope
        {
            Both,
            Front,
            Back
        }
    }
}
