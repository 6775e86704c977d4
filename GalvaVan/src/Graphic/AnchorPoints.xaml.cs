/*
 * Draws one anchor point of a curve as a user control with three thumbs: the anchor itself and a
 * front and a back control-point handle. Selection across all anchors is kept in the static lists
 * CurveGraphic.SelectAnchorList and CurveGraphic.ShowAnchorList, which every instance reads and
 * clears. On Loaded the control either becomes a red target marker, or hides collapsed handles and
 * restores a pending selection from SelectorUtility. A press on the anchor or on a handle updates
 * the selection and SelectedShow, then asks the owning CurveGraphic to show neighbouring anchors,
 * with extra wrap-around for closed curves. AnchorPointsPositionConverter supplies the positions
 * and margins the parts are placed at.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Xml.Linq;
using GalvaVan.Commands.DesignCommands.AnchorPointCommands;
using GalvaVan.Thumbs;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Graphic
{
    /// <summary>
    ///   アンカーポイントの図形クラス
    /// </summary>
    public partial class AnchorPoints : UserControl
    {
        /// <summary>
        ///   名前
        /// </summary>
        public const string DefaultName = "Anchor";

        /// <summary>
        ///   型名
        /// </summary>
        public const string TypeName = "AnchorPoints";

        /// <summary>
        ///   SelectedShowの依存関係のあるプロパティを表します。
        /// </summary>
        public static readonly DependencyProperty SelectedShowProperty =
            DependencyProperty.Register("SelectedShow", typeof (ShowMode), typeof (AnchorPoints), null);

        /// <summary>
        ///   アンカーの表示を表す番号一覧のクラス
        /// </summary>
        public enum ShowMode
        {
            /// <summary>
            /// None means not selected; the other members name the part that was pressed. The value
            /// is cast to int for ShowSideAnchors, so the order matters: None 0, Anchor 1, Front 2,
            /// Back 3.
            /// </summary>
            None,
            Anchor,
            Front,
            Back
        }

        /// <summary>
        ///   ハンドルの表示判定に使うマージン
        /// </summary>
        private readonly Point
            _margin = new Point(1, 1);

        /// <summary>
        ///   アンカーポイント処理を初期化する
        /// </summary>
        public AnchorPoints()
        {
            InitializeComponent();

            // Setup that reads the anchor's XElement is deferred to Loaded, when DataContext holds
            // it.
            Loaded += AnchorPoints_Loaded;
            // Preview (tunnelling) events are used, so these handlers run before the thumbs' own
            // bubbling mouse-down handling.
            anchorThumb.PreviewMouseLeftButtonDown += anchorThumb_PreviewMouseLeftButtonDown;
            anchorThumb.AnchorGraphic = this;

            // Both handles share one handler, which tells them apart through
            // ControlPointThumb.IsFront.
            frontThumb.PreviewMouseLeftButtonDown += controlThumb_PreviewMouseLeftButtonDown;
            backThumb.PreviewMouseLeftButtonDown += controlThumb_PreviewMouseLeftButtonDown;
        }

        /// <summary>
        ///   選択状態を表示するShowModeを表します。
        /// </summary>
        public ShowMode SelectedShow
        {
            get { return (ShowMode) GetValue(SelectedShowProperty); }
            set { SetValue(SelectedShowProperty, value); }
        }

        /// <summary>
        ///   グラフィックオブジェクトにアンカープロパティを付ける
        /// </summary>
        private void AnchorPoints_Loaded(object sender, RoutedEventArgs e)
        {
            // An element with a TargetPoint child is drawn only as a marker, so handle and
            // selection setup is skipped for it.
            if ((DataContext as XElement).Element("TargetPoint") != null)
            {
                ShowTargetPoint();
                return;
            }

            // A handle placed at the (1,1) margin lies on its anchor and stays hidden.
            if (IsShowHandle(frontThumb) == false)
            {
                SetFrontHandleVisible(Visibility.Hidden);
            }
            if (IsShowHandle(backThumb) == false)
            {
                SetBackHandleVisible(Visibility.Hidden);
            }

            var elem = DataContext as XElement;
            if (elem == null)
            {
                return;
            }


            // Pending anchors are matched by their full XML text, so an element whose content
            // equals this one's also counts as a match. A match is removed after use, so one entry
            // reselects one control only. The anchor context bar is selected whenever the list
            // exists, even with no match.
            if (SelectorUtility.Instance.SelectedAnchors != null)
            {
                var addHead = from x in SelectorUtility.Instance.SelectedAnchors
                    where x.ToString() == elem.ToString()
                    select x;
                if (addHead.Count() > 0)
                {
                    Selector.SetIsSelected(this, true);
                    SelectedShow = ShowMode.Anchor;
                    CurveGraphic.SelectAnchorList.Add(this);
                    SelectorUtility.Instance.SelectedAnchors.Remove(addHead.First());
                }
                MasterDesignViewModel.GetInstance().SelectContextBar(TypeName);
            }

            // Anchors that AnchorPointsUtility reports as transparent fill are painted white.
            if (AnchorPointsUtility.IsTransparentFillAnchor(elem))
            {
                anchor.Fill = Brushes.White;
            }
        }

        /// <summary>
        ///   アンカーサムがマウスで押された時に発生するイベント
        /// </summary>
        private void anchorThumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With nothing selected the press ends here. Otherwise the first selected item is
            // taken as the owner of this anchor, and its element is added to the selected
            // document.
            ThumbUtility.InitializedSelectedDocument();
            if (SelectorUtility.Instance.SelectedItems.Count < 1)
            {
                return;
            }
            var graphic = SelectorUtility.Instance.SelectedItems[0];
            MasterDesignViewModel.GetInstance().AddSelectedDocument(graphic.DataContext as XElement);

            // Shift toggles this anchor in the selection; a plain press makes it the only selected
            // anchor unless it is already selected.
            if (KeyInputUtility.IsShiftDown())
            {
                ShiftSelected();
            }
            else
            {
                NormalSelected();
            }

            // SelectedShow is Anchor on both paths, so ShowSideAnchors below receives 1.
            SelectedShow = ShowMode.Anchor;

            // Side anchors and closed-curve wrap-around apply only when the owner is a
            // CurveGraphic.
            var curve = graphic as CurveGraphic;
            if (curve == null)
            {
                return;
            }
            curve.ShowSideAnchors(DataContext as XElement, (int) SelectedShow);

            ClosedCurveAnchorSelected(DataContext as XElement, graphic);
        }

        /// <summary>
        ///   ハンドルサムがマウスで押された時に発生するイベント
        /// </summary>
        private void controlThumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectorUtility.Instance.SelectedItems.Count < 1)
            {
                return;
            }

            // Anchors shown but not selected are hidden first. An anchor not yet selected then
            // joins the selection, replacing it unless Shift is held, and both its handles are
            // made visible without asking IsShowHandle.
            HideShownAnchorPoints();
            if (CurveGraphic.SelectAnchorList.Contains(this) == false)
            {
                if (KeyInputUtility.IsShiftDown() == false)
                {
                    HideSelectedAnchorPoints();
                }

                Selector.SetIsSelected(this, true);

                SetFrontHandleVisible(Visibility.Visible);
                SetBackHandleVisible(Visibility.Visible);
                CurveGraphic.SelectAnchorList.Add(this);
            }

            // The pressed handle decides the mode: a front handle passes 2 to ShowSideAnchors, a
            // back handle 3.
            if ((sender as ControlPointThumb).IsFront)
            {
                SelectedShow = ShowMode.Front;
            }
            else
            {
                SelectedShow = ShowMode.Back;
            }

            var graphic = SelectorUtility.Instance.SelectedItems[0];
            var curve = graphic as CurveGraphic;
            curve.ShowSideAnchors(DataContext as XElement, (int) SelectedShow);

            ClosedCurveHandleSelected(DataContext as XElement, graphic);
        }

        /// <summary>
        ///   Shiftを押しながら押された時の処理
        /// </summary>
        private void ShiftSelected()
        {
            // An anchor that is selected and shows some mode is removed from SelectAnchorList and
            // deselected; any other anchor is added. Handles follow the new state only where
            // IsShowHandle reports them, so collapsed handles stay hidden either way.
            var isSelect = true;

            //すでに選ばれていたらOFF
            if (Selector.GetIsSelected(this) && SelectedShow != ShowMode.None)
            {
                CurveGraphic.SelectAnchorList.Remove(this);
                isSelect = false;
            }
            else
            {
                CurveGraphic.SelectAnchorList.Add(this);
            }

            Visibility v;
            if (isSelect)
            {
                v = Visibility.Visible;
            }
            else
            {
                v = Visibility.Hidden;
            }

            if (IsShowHandle(frontThumb))
            {
                SetFrontHandleVisible(v);
            }
            if (IsShowHandle(backThumb))
            {
                SetBackHandleVisible(v);
            }
            Selector.SetIsSelected(this, isSelect);

            SelectedShow = ShowMode.Anchor;
        }

        /// <summary>
        ///   EditPointをそのまま押された時の処理
        /// </summary>
        private void NormalSelected()
        {
            //すでに選ばれていたら何もしない
            if (Selector.GetIsSelected(this) && SelectedShow != ShowMode.None)
            {
                return;
            }

            // Both static lists are emptied and their handles hidden before this anchor is added,
            // which leaves it the only selected anchor.
            HideSelectedAnchorPoints();
            HideShownAnchorPoints();
            CurveGraphic.SelectAnchorList.Add(this);

            if (IsShowHandle(frontThumb))
            {
                SetFrontHandleVisible(Visibility.Visible);
            }
            if (IsShowHandle(backThumb))
            {
                SetBackHandleVisible(Visibility.Visible);
            }

            Selector.SetIsSelected(this, true);
        }

        /// <summary>
        ///   Anchorをクリックした時にClosedCurveのAnchorを選択できるようにする
        /// </summary>
        private void ClosedCurveAnchorSelected(XElement xml, Graphic g)
        {
            // Runs only when the parent element has IsClosed true. There the first and last points
            // are neighbours, so selecting a point near one end also shows the point at the other
            // end.
            if (XElementUtility.IsExistParent(xml) == false)
            {
                return;
            }

            //この図形がClosedCurve以外はreturn
            if (XElementUtility.XParserBool(xml.Parent, "IsClosed") == false)
            {
                return;
            }

            //最後のポイントは最初のポイントのアンカーを出す
            if (xml.NextNode == null)
            {
                var first = (xml.Parent.FirstNode as XElement);
                var curveGraphic = g as CurveGraphic;
                curveGraphic.ShowFirstAnchors(first);
                curveGraphic.ShowSideAnchors(first, (int) SelectedShow);
            }

            // With points P0..P4, pressing P3 (its next node is last) shows P0, and pressing P1
            // (its previous node is first) shows P4.
            if (xml.NextNode == xml.Parent.LastNode)
            {
                var curveGraphic = g as CurveGraphic;
                curveGraphic.ShowAnchor(xml.Parent.FirstNode as XElement);
            }
            else if (xml.PreviousNode == xml.Parent.FirstNode)
            {
                var curveGraphic = g as CurveGraphic;
                curveGraphic.ShowAnchor(xml.Parent.LastNode as XElement);
            }
        }

        /// <summary>
        ///   HandleをクリックしたときにClosedCurveの相手のHandleを選択できるようにする
        /// </summary>
        private void ClosedCurveHandleSelected(XElement xml, Graphic g)
        {
            if (XElementUtility.IsExistParent(xml) == false)
            {
                return;
            }

            //この図形がClosedCurve以外はreturn
            if (XElementUtility.XParserBool(xml.Parent, "IsClosed") == false)
            {
                return;
            }

            //最後のポイントの前のポイントの時、最初のポイントのアンカーを出す
            XElement start = null;
            // With points P0..P4: P4, or P3 with its back handle, shows P0; P0, or P1 with its
            // front handle, shows P4. In every other case nothing extra is shown.
            if (xml.NextNode == null || (xml.NextNode == xml.Parent.LastNode && SelectedShow == ShowMode.Back))
            {
                start = xml.Parent.FirstNode as XElement;
            }
            else if (xml.PreviousNode == null || (xml.PreviousNode == xml.Parent.FirstNode && SelectedShow == ShowMode.Front))
            {
                start = xml.Parent.LastNode as XElement;
            }

            if (start != null)
            {
                var curveGraphic = g as CurveGraphic;
                curveGraphic.ShowAnchor(start);
            }
        }

        /// <summary>
        ///   すでに出ているAnchorを非表示にする
        /// </summary>
        private void HideAnchorPoints(ObservableCollection<AnchorPoints> collection)
        {
            // Each anchor in the list has its visible handles hidden, is deselected and returns to
            // None. The list itself is left unchanged here: the callers clear it after the loop,
            // since changing an ObservableCollection while enumerating it throws.
            foreach (var anchor in collection)
            {
                if (anchor.front.Visibility == Visibility.Visible)
                {
                    SetHandleVisible(anchor.front, anchor.frontThumb, Visibility.Hidden);
                }
                if (anchor.back.Visibility == Visibility.Visible)
                {
                    SetHandleVisible(anchor.back, anchor.backThumb, Visibility.Hidden);
                }

                Selector.SetIsSelected(anchor, false);
                anchor.SelectedShow = ShowMode.None;
            }
        }

        /// <summary>
        /// Resets every selected anchor, then empties the shared selection list.
        /// </summary>
        private void HideSelectedAnchorPoints()
        {
            HideAnchorPoints(CurveGraphic.SelectAnchorList);

            CurveGraphic.SelectAnchorList.Clear();
        }

        /// <summary>
        /// Resets every shown anchor, then empties the shared shown list.
        /// </summary>
        private void HideShownAnchorPoints()
        {
            HideAnchorPoints(CurveGraphic.ShowAnchorList);

            CurveGraphic.ShowAnchorList.Clear();
        }

        /// <summary>
        ///   AnchorThumb,ControlPointThumbの表示非表示
        /// </summary>
        /// <param name="thumb">AnchorThumb又はControlPointThumb</param>
        /// <returns>表示するならtrue</returns>
        public bool IsShowHandle(Thumb thumb)
        {
            //Marginの判定
            var show = true;
            // Returns false only when Left and Top both equal 1 exactly: a margin of (1,1) means
            // no handle, while (1,5) or (12,1) count as shown.
            if (thumb.Margin.Left == _margin.X)
            {
                if (thumb.Margin.Top == _margin.Y)
                {
                    show = false;
                }
            }
            return show;
        }

        /// <summary>
        ///   フロントハンドルの表示非表示
        /// </summary>
        public void SetFrontHandleVisible(Visibility v)
        {
            // The drawn ellipse and its thumb are always switched together.
            front.Visibility = v;
            frontThumb.Visibility = v;
        }

        /// <summary>
        ///   バックハンドルの表示非表示
        /// </summary>
        public void SetBackHandleVisible(Visibility v)
        {
            back.Visibility = v;
            backThumb.Visibility = v;
        }

        /// <summary>
        ///   ハンドルの表示非表示
        /// </summary>
        public void SetHandleVisible(Ellipse e, Thumb t, Visibility v)
        {
            e.Visibility = v;
            t.Visibility = v;
        }

        /// <summary>
        ///   TargetPointを表示する
        /// </summary>
        private void ShowTargetPoint()
        {
            // The anchor loses fill, stroke and hit testing, and its handles are hidden; only
            // targetPoint remains, stroked red and not hit-testable.
            anchorThumb.IsHitTestVisible = false;
            anchor.Fill = null;
            anchor.Stroke = null;
            anchor.IsHitTestVisible = false;

            SetFrontHandleVisible(Visibility.Hidden);
            SetBackHandleVisible(Visibility.Hidden);

            targetPoint.Stroke = new SolidColorBrush(Colors.Red);
            targetPoint.IsHitTestVisible = false;
        }
    }

    /// <summary>
    ///   Places the parts of an anchor in the curve's coordinates. values[0] is the anchor element
    ///   (the other values only make the binding follow its attributes); the parameter names the
    ///   part: "Anchor", "Front" or "Back". A Point target gets the point itself, any other a
    ///   left/top margin; a handle lying on its anchor gets the margin (1,1) that IsShowHandle
    ///   reads as no handle.
    /// </summary>
    public class AnchorPointsPositionConverter : IMultiValueConverter
    {
        /// <summary>
        /// Example: an anchor at (10,20) with a front offset of (5,-3) gives the Point (15,17) or
        /// the margin (15,17,0,0). A zero offset for Front or Back gives (1,1,0,0) instead. Without
        /// an element, "Anchor" yields (0,0,0,0) and a handle (1,1,0,0).
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var xml = values[0] as XElement;
            var part = parameter as string;
            var point = new Point();
            var offset = new Point();
            if (xml != null)
            {
                point = XElementUtility.GetXElementTopLeft(xml);
                if (part != "Anchor")
                {
                    offset = XElementUtility.GetXCurveControlPoint(xml, part == "Front");
                }
            }
            // The control-point value is added to the anchor's top-left, so it is treated as an
            // offset from the anchor.
            point.Offset(offset.X, offset.Y);

            if (targetType == typeof(Point))
            {
                return point;
            }
            if (part != "Anchor" && offset.X == 0 && offset.Y == 0)
            {
                return new Thickness(1, 1, 0, 0);
            }
            return new Thickness(point.X, point.Y, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Values never flow back from the target, since null is returned.
            return null;
        }
    }
}
