/*
 * Hosts the detailed-design sheet editor: a scroll viewer holding the DesignSheet items control,
 * scaled by a zoom slider, with grid, snap, pan and zoom toggles. Tool objects come from
 * TypeDictionary keyed by MouseInputState values. On a left press in the scroll viewer, the active
 * drawing or multi-select tool is given the sheet offset from GetDesignSheetOffset and the slider
 * value, so each tool maps mouse positions with the same zoom. The slider value is the shared
 * state: ValueChanged snaps it and rescales the page border and any text thumb being placed.
 * Dropping a single existing file imports it through the parser factory into the contents model.
 */
using GalvaVan.Commands;
using GalvaVan.Commands.DesignCommands;
using GalvaVan.Commands.MultipurposeViewerCommands;
using GalvaVan.Dictionary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using GalvaVan.Thumbs;
using GalvaVan.SpecFactory;
using GalvaVan.States;

namespace GalvaVan.ControlLibrary
{
    /// <summary>
    /// 상세설계 도면 편집화면을 구성하는 viewer
    /// </summary>
    public partial class MultipurposeViewer : UserControl, IFitCalculation
    {
        
        public MultipurposeViewer()
        {
            InitializeComponent();

            // Ctrl+wheel zooms instead of scrolling; a standard wheel notch of 120 changes the
            // slider by 0.12. Marking the event handled stops the scroll viewer from also
            // scrolling.
            this._scrollViewer.PreviewMouseWheel += (object sender , MouseWheelEventArgs e) =>
            {
                if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
                {
                    this._zoomSlider.Value += e.Delta / 1000.00;
                    e.Handled = true;
                }
            };

            // Prepares the tools before the press reaches them, choosing each by the current input
            // or toolbar state.
            this._scrollViewer.PreviewMouseLeftButtonDown += (object sender, MouseButtonEventArgs e) =>
            {

                if (MouseInputState.Current() == MouseInputState.DRAW_BASIC)
                {
                    // The drawing thumb receives the items control it draws into, plus the offset
                    // and zoom it uses to turn screen points into sheet coordinates.
                    var thumb = TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.DRAW_BASIC) as DrawGraphicThumb;
                    thumb.ItemControl = this._itemsControl;
                    thumb.Offset = GetDesignSheetOffset();
                    thumb.Zoom = GetZoomValue();
                    Mouse.OverrideCursor = null;
                }

                if(MouseInputState.Current() == MouseInputState.DRAW_CURVE)
                {
                    var thumb = TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.DRAW_CURVE) as DrawCurvePanel;
                    thumb.ItemControl = this._itemsControl;
                    thumb.Offset = GetDesignSheetOffset();
                    thumb.Zoom = GetZoomValue();
                    Mouse.OverrideCursor = null;
                }

                // This check does not depend on the drawing branches above, so one press can
                // prepare both a drawing tool and the multi-select tool. Multi-select is prepared
                // when no document is selected or when the toolbar is in point-editing mode.
                if ((MasterDesignViewModel.GetInstance().SelectedDocument.Count == 0) || (GraphicToolbarState.Current() == GraphicToolbarState.EDIT_POINT))
                {
                    var thumb = TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.MULTI_SELECT) as MultiGraphicThumb;
                    thumb.Offset = GetDesignSheetOffset();
                    thumb.Zoom = GetZoomValue();
                }

                (DesignCommandsGovernor.Instance.DrawTextCmd as DesignTextCommand).ItemControl = this._itemsControl;
            };

            // Binds the items control, not the viewer itself, to the master design data model.
            this.SetDataContext(MasterDesignDataModel.GetInstance());

            // Tab moves through the sheet's items and wraps from the last item back to the first.
            KeyboardNavigation.SetTabNavigation(this._itemsControl, KeyboardNavigationMode.Cycle);

            GraphicToolbar.Instance.OnButtonDrawText += Instance_OnButtonDrawText;
        }

        /// <summary>
        /// Centres the view on load; a ScrollableWidth of 2000 gives a horizontal offset of 1000.
        /// </summary>
        private void _scrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            var x = this._scrollViewer.ScrollableWidth / 2.0;
            var y = this._scrollViewer.ScrollableHeight / 2.0;

            this._scrollViewer.ScrollToHorizontalOffset(x);
            this._scrollViewer.ScrollToVerticalOffset(y);
        }

        /// <summary>
        /// The text button fetches the DrawTextThumb and sizes it, passing an empty completion
        /// callback.
        /// </summary>
        private void Instance_OnButtonDrawText(object sender, EventArgs e)
        {
            var thumb = TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.DRAW_TEXT) as DrawTextThumb;
            thumb.InitializeSize(() =>
            {
            });
        }

        private void _zoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Snaps values within 0.09 of 1, that is between 0.91 and 1.09, to exactly 1; for
            // example, 1.05 becomes 1. Setting Value raises this handler again, and with 1 the
            // check leaves the value unchanged.
            if (Math.Abs(e.NewValue - 1) < 0.09)
            {
                this._zoomSlider.Value = 1;
            }

            // Thickness is the inverse of the zoom, for example 0.5 at zoom 2. A border scaled by
            // the same zoom therefore stays one unit wide.
            if (this.DataContext is DesignPageViewModel)
            {
                (this.DataContext as DesignPageViewModel).BorderThickness = new Thickness(1 / this._zoomSlider.Value);
            }

            // A text thumb being placed is scaled around its centre, so it matches the sheet's
            // zoom; not while the page is left on the browse tab (looking the thumb up sets the
            // text cursor).
            if ((this.DataContext is DesignPageViewModel) && (GraphicToolbarState.Current() == GraphicToolbarState.DRAW_TEXT) &&
                (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.Current()) is DrawTextThumb))
            {
                (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.Current()) as DrawTextThumb).RenderTransformOrigin = new Point(0.5, 0.5);
                (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.Current()) as DrawTextThumb).RenderTransform = new ScaleTransform(this._zoomSlider.Value, this._zoomSlider.Value);
            }
        }

        /// <summary>
        /// InvalidateVisual forces the sheet to redraw against the new context.
        /// </summary>
        public void SetDataContext(object context)
        {
            this._itemsControl.DataContext = context;
            this._itemsControl.InvalidateVisual();
        }

        /// <summary>
        /// Leaving pan mode returns mouse input for the grid's children to the NON state.
        /// </summary>
        private void rb_pan_Unchecked(object sender, RoutedEventArgs e)
        {
            MouseInputUtility.ChangeMouseInputUIElement(MouseInputState.NON, this._grid.Children);
        }

        private void rb_zoom_Unchecked(object sender, RoutedEventArgs e)
        {
            MouseInputUtility.ChangeMouseInputUIElement(MouseInputState.NON, this._grid.Children);
        }

        /// <summary>
        /// Before switching input, the ZoomThumb gets the scroll viewer, the page context as
        /// IZoomValue (null if the context does not implement it) and this viewer as its fit
        /// calculator.
        /// </summary>
        private void rb_zoom_Checked(object sender, RoutedEventArgs e)
        {
            (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.ZOOM) as ZoomThumb).Scrollviewer = this._scrollViewer;
            (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.ZOOM) as ZoomThumb).ZoomValue = this.DataContext as IZoomValue;
            (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.ZOOM) as ZoomThumb).FitCalculation = this as IFitCalculation;
            // Input is switched only after the thumb is configured, so it never handles zoom input
            // without its targets.
            MouseInputUtility.ChangeMouseInputUIElement(MouseInputState.ZOOM, this._grid.Children);
            // As for panning: the toolbar shows no tool, so picking its selection tool ends zooming.
            if (DesignToolUtility.SetState(DesignToolUtility.DesignToolEnum.Viewer_Zoom)) DesignToolUtility.UpdateDesignToolView();
        }        

        /// <summary>
        /// Returns the margin that centres the scaled sheet in the grid, expressed in unscaled
        /// sheet units. For example, with a grid width of 1000, a sheet width of 600 and zoom 0.5:
        /// (1000 − 300) / 2 = 350, and 350 / 0.5 = 700. The result is negative when the scaled
        /// sheet is larger than the grid.
        /// </summary>
        public Point GetDesignSheetOffset()
        {
            DesignSheet ds = _itemsControl;

            var wd = (this._grid.ActualWidth - ds.ActualWidth * this._zoomSlider.Value) / 2.0;
            var hd = (this._grid.ActualHeight - ds.ActualHeight * this._zoomSlider.Value) / 2.0;

            wd = wd / this._zoomSlider.Value;
            hd = hd / this._zoomSlider.Value;

            return new Point(wd, hd);
        }

        public double GetZoomValue()
        {
            return this._zoomSlider.Value;
        }

        /// <summary>
        /// Returns a path only when exactly one item was dropped and it is an existing file; a
        /// directory fails File.Exists. Any other case returns null.
        /// </summary>
        private string GetSingleDroppedFile(DragEventArgs args)
        {
            if (args.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                string[] pathways = args.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (pathways.Length == 1 && System.IO.File.Exists(pathways[0]))
                {
                    return pathways[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Every drop is marked handled, so it never reaches child elements. Only extensions
        /// accepted by SearchTicket are imported, at the drop point relative to the sheet and using
        /// the page's sheet size.
        /// </summary>
        protected override void OnPreviewDrop(DragEventArgs e)
        {
            e.Handled = true;
            string pathway = this.GetSingleDroppedFile(e);

            if (pathway != null && ParserSpecFactory.Instance.SearchTicket(System.IO.Path.GetExtension(pathway), true))
            {
                var importE = ParserSpecFactory.Instance.Parser.Import(e.GetPosition(this._itemsControl),
                                                                      (this.DataContext as DesignPageViewModel).SheetSize, pathway);

                ContentsViewModel.GetInstance().ImportImageXElement(importE);
            }
        }

        /// <summary>
        /// The Copy cursor is shown only for a single existing file; the extension is checked
        /// later, at drop time.
        /// </summary>
        protected override void OnPreviewDragOver(DragEventArgs args)
        {
            if (this.GetSingleDroppedFile(args) != null)
            {
                args.Effects = DragDropEffects.Copy;
            }
            else
            {
                args.Effects = DragDropEffects.None;
            }

            args.Handled = true;
        }

        public ScrollViewer ScrollViewer
        {
            get { return this._scrollViewer; }
        }

        public Border Border
        {
            get { return this._border; }
        }

        /// <summary>
        /// Setting this goes through the slider, so ValueChanged still applies its snapping and
        /// rescaling.
        /// </summary>
        public double SliderValue
        {
            get { return this._zoomSlider.Value; }
            set { this._zoomSlider.Value = value; }
        }

        /// <summary>
        /// The border is rearranged and redrawn so the grid change appears at once.
        /// </summary>
        private void tb_grid_view_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as DesignPageViewModel).IsGridVisiblity = (sender as ToggleButton).IsChecked.Value;
            this._border.InvalidateArrange();
            this._border.InvalidateVisual();
        }

        /// <summary>
        /// The snap toggle switches how CurrentPositionUtility reports positions.
        /// </summary>
        private void tb_grid_snap_Click(object sender, RoutedEventArgs e)
        {
            bool isChecked = (sender as ToggleButton).IsChecked.Value;
            CurrentPositionUtility.Instance.UpdateCurrentPositionMode(isChecked);
        }

        /// <summary>
        /// Grid settings are handled by the master view model through its notification.
        /// </summary>
        private void bt_grid_set_Click(object sender, RoutedEventArgs e)
        {
            MasterDesignViewModel.GetInstance().NotifySetGrid();
        }
    }
}
