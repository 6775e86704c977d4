/*
 * A floating singleton tool window for picking drawing tools and fill and line colours for a
 * design page. Each tool's Checked handler clears pending text-click bindings on DrawTextThumb. It
 * routes mouse input on the page's canvas grid to a mode index: 0 for selection and point editing,
 * 3 for rectangle, ellipse, polygon and star, 4 for polyline, curve and freehand, 5 for text. It
 * then switches hit testing and records the mode through GraphicToolbarState. On Loaded the window
 * installs delegates in shared static utilities, so other parts of the program can switch tools or
 * refresh the bound GraphicToolbarViewModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GalvaVan.Commands.MultipurposeViewerCommands;
using System.ComponentModel;
using GalvaVan.Thumbs;
using GalvaVan.Utilities;
using GalvaVan.Dictionary;
using GalvaVan.Commands;
using DataPool;
using DataPool.Graphic.VectorGraphic;
using System.Runtime.InteropServices;
using GalvaVan.ViewModel;
using GalvaVan.ViewModel.GraphicPropertyViewModels;
using System.Windows.Interop;
using GalvaVan.ControlLibrary;
using GalvaVan.Graphic;
using System.Windows.Media;
using GalvaVan.States;

namespace GalvaVan.ControlLibrary
{
    public partial class GraphicToolbar : Window,INotifyPropertyChanged
    {
        /// <summary>
        /// Win32 PostMessage, used by the window-move handler below; posting queues the message, so
        /// that handler returns before Windows acts on it.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// テキスト設定時、選択に戻した時
        /// </summary>
        public event EventHandler OnButtonDrawText
        {
            // Subscribers are kept in _onButtonDrawText, which is raised only when the text tool
            // is checked, with a null sender and null arguments.
            add { _onButtonDrawText += value; }
            remove { _onButtonDrawText -= value; }
        }
        //  OnButtonDrawText

        //  INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _changed += value; }
            remove { _changed -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged for the given name; does nothing when no handler is attached.
        /// </summary>
        public void SendPropertyChanged(string propertyName)
        {
            if (_changed != null)
            {
                _changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        //  INotifyPropertyChanged

        EventHandler _onButtonDrawText;
        PropertyChangedEventHandler _changed;

        /// <summary>
        /// Null until the setter runs. The selection, edit-point and mouse-input-changed handlers
        /// guard against null, but Loaded, the draw-tool helpers and the text handler dereference
        /// it directly, so it must be set before the window loads.
        /// </summary>
        DesignPage _designPage;

        #region public プロパティ
        public DesignPage DesignPage
        {
            set { _designPage = value; }
        }
        #endregion public プロパティ

        // シングルトンインスタンス
        static GraphicToolbar instance;
        /// <summary>
        /// Created on first access. Because the constructor is private, this is the only way to get
        /// a toolbar, so there is one window per process.
        /// </summary>
        public static GraphicToolbar Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GraphicToolbar();
                }
                return instance;
            }
        }

        private GraphicToolbar()
        {
            InitializeComponent();
            DataContext = new GraphicToolbarViewModel();
            ToolBar.SetOverflowMode(graphic_toolbar_toolbar, OverflowMode.Never);
            // Subscribed once, since the constructor runs only for the single instance; the
            // handler resets mouse input to selection whenever the data model reports a change.
            MasterDesignDataModel.GetInstance().MouseInputChanged += new EventHandler(GraphicToolbar_MouseInputChanged);
        }

        /// <summary>
        /// Creates the index-0 element and routes the canvas grid to it; skipped while no page is
        /// attached.
        /// </summary>
        void GraphicToolbar_MouseInputChanged(object sender, EventArgs e)
        {
            //マウスの入力先を切り替える
            TypeDictionary<UIElement, int>.Instance.Create(0);

            if (_designPage != null)
            {
                MouseInputUtility.ChangeMouseInputUIElement(0, _designPage.canvas_draw._grid.Children);
            }
        }

        /// <summary>
        /// The order matters. Mouse input is routed to index 0 first, then the delegates other code
        /// relies on are installed, and only then is the state recorded as selection.
        /// </summary>
        private void GraphicToolbar_Loaded(object sender, RoutedEventArgs e)
        {
            //マウスの入力先を切り替える
            TypeDictionary<UIElement, int>.Instance.Create(0);
            MouseInputUtility.ChangeMouseInputUIElement(0, _designPage.canvas_draw._grid.Children);

            SetVariousFunction();

            SetGraphicToolbarState(GraphicToolbarState.SELECTION);
        }

        /// <summary>
        /// Every render pass reapplies the application's default fill type to the view model and
        /// refreshes its graphic states, so the buttons follow settings changed elsewhere.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            (DataContext as GraphicToolbarViewModel).SetFillType(DataPool.DataPool.Instance.AppSetting.DefaultFillType);
            (DataContext as GraphicToolbarViewModel).UpdateGraphicStates();
        }

        private void rb_draw_selection_Checked(object sender, RoutedEventArgs e)
        {
            if (_designPage == null)
            {
                return;
            }

            //テキスト入力が途中でも閉じる
            DrawTextThumb.Instance.InputBindings.Clear();

            //マウスの入力先を切り替える
            TypeDictionary<UIElement, int>.Instance.Create(0);
            // Routes the grid to the index-0 element so clicks select and resize instead of
            // drawing.
            MouseInputUtility.ChangeMouseInputUIElement(0, _designPage.canvas_draw._grid.Children);

            //曲線のアンカーを表示にする
            (DataContext as GraphicToolbarViewModel).ShowCurveResizeAdorner();
            //テキストのアンカーを表示にする
            (DataContext as GraphicToolbarViewModel).ShowTextResizeAdorner();

            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(true);
            // Unlike edit-point mode, selection shows resize adorners on curves and turns hit
            // testing on.
            SetGraphicToolbarState(GraphicToolbarState.SELECTION);
        }
        /// <summary>
        /// Same steps as selection, except that curves show edit adorners and hit testing is turned
        /// off.
        /// </summary>
        private void rb_draw_edit_point_Checked(object sender, RoutedEventArgs e)
        {
            if (_designPage == null)
            {
                return;
            }

            //テキスト入力が途中でも閉じる
            DrawTextThumb.Instance.InputBindings.Clear();

            //マウスの入力先を切り替える
            TypeDictionary<UIElement, int>.Instance.Create(0);
            MouseInputUtility.ChangeMouseInputUIElement(0, _designPage.canvas_draw._grid.Children);

            //曲線のアンカーを表示にする
            (DataContext as GraphicToolbarViewModel).ShowCurveEditAdorner();
            //テキストのアンカーを表示にする
            (DataContext as GraphicToolbarViewModel).ShowTextResizeAdorner();

            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(false);
            SetGraphicToolbarState(GraphicToolbarState.EDIT_POINT);
        }

        /// <summary>
        /// Each shape tool runs its draw command first, then reroutes mouse input through
        /// ChangeDrawBasicTool, then records its own state value.
        /// </summary>
        private void rb_draw_rectangle_Checked(object sender, RoutedEventArgs e)
        {
            //コマンド作成
            DesignCommandsGovernor.Instance.DrawRectCmd.OnExecute(rb_draw_rectangle, null);
            
            ChangeDrawBasicTool();
            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(true);
            SetGraphicToolbarState(GraphicToolbarState.DRAW_RECTANGLE);
        }

        private void rb_draw_circle_Checked(object sender, RoutedEventArgs e)
        {
            //コマンド作成
            DesignCommandsGovernor.Instance.DrawEllipseCmd.OnExecute(rb_draw_rectangle, null);
            
            // Ellipse shares the basic-tool routing (index 3) with rectangle, polygon and star.
            ChangeDrawBasicTool();
            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(true);
            SetGraphicToolbarState(GraphicToolbarState.DRAW_ELLIPSE);
        }

        private void rb_draw_polygon_Checked(object sender, RoutedEventArgs e)
        {
            //コマンド作成
            DesignCommandsGovernor.Instance.DrawPolygonCmd.OnExecute(rb_draw_polygon, null);
            
            ChangeDrawBasicTool();
            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(true);
            SetGraphicToolbarState(GraphicToolbarState.DRAW_POLYGON);
        }

        private void rb_draw_star_Checked(object sender, RoutedEventArgs e)
        {
            //コマンド作成
            DesignCommandsGovernor.Instance.DrawStarCmd.OnExecute(rb_draw_star, null);
            
            ChangeDrawBasicTool();
            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(true);
            SetGraphicToolbarState(GraphicToolbarState.DRAW_STAR);
        }

        private void rb_draw_polyline_Checked(object sender, RoutedEventArgs e)
        {
            //コマンド作成
            DesignCommandsGovernor.Instance.DrawPolyLineCmd.OnExecute(rb_draw_polyline, null);
            
            // Polyline, curve and freehand use the curve routing (index 4) instead of the basic
            // one.
            ChangeDrawCurveTool();
            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(true);
            SetGraphicToolbarState(GraphicToolbarState.DRAW_POLYLINE);
        }

        private void rb_draw_curve_Checked(object sender, RoutedEventArgs e)
        {
            //コマンド作成
            DesignCommandsGovernor.Instance.DrawCurveCmd.OnExecute(rb_draw_curve, null);

            ChangeDrawCurveTool();
            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(true);
            SetGraphicToolbarState(GraphicToolbarState.DRAW_CURVE);
        }

        private void rb_draw_freehand_Checked(object sender, RoutedEventArgs e)
        {
            //コマンド作成
            DesignCommandsGovernor.Instance.DrawCurveCmd.OnExecute(rb_draw_freehand, null);

            // Freehand runs the same DrawCurveCmd as the curve tool, with its own button as the
            // sender; only the recorded state differs.
            ChangeDrawCurveTool();
            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(true);
            SetGraphicToolbarState(GraphicToolbarState.DRAW_FREEHAND);
        }

        /// <summary>
        /// Shared by the four basic shape tools. Clearing InputBindings removes the left-click
        /// binding the text tool adds, so a click on the canvas no longer runs the text command.
        /// Mouse input then goes to the index-3 element.
        /// </summary>
        private void ChangeDrawBasicTool()
        {       
            //テキスト入力が途中でも閉じる
            DrawTextThumb.Instance.InputBindings.Clear();

            //マウスの入力先を切り替える
            TypeDictionary<UIElement, int>.Instance.Create(3);
            MouseInputUtility.ChangeMouseInputUIElement(3, _designPage.canvas_draw._grid.Children);

            //テキストのアンカーを表示にする
            (DataContext as GraphicToolbarViewModel).ShowTextResizeAdorner();
        }

        /// <summary>
        /// Shared by the three curve tools. It routes mouse input to index 4, and it also hands
        /// DrawCurvePanel a callback for entering anchor editing.
        /// </summary>
        private void ChangeDrawCurveTool()
        {
            //テキスト入力が途中でも閉じる
            DrawTextThumb.Instance.InputBindings.Clear();

            //マウスの入力先を切り替える
            TypeDictionary<UIElement, int>.Instance.Create(4);
            MouseInputUtility.ChangeMouseInputUIElement(4, _designPage.canvas_draw._grid.Children);

            //テキストのアンカーを表示にする
            (DataContext as GraphicToolbarViewModel).ShowTextResizeAdorner();

            DrawCurvePanel.Instance._editAnchor = delegate()
            {
                // Checking the button fires rb_draw_edit_point_Checked, so the panel reaches edit
                // mode through the same path as a user click.
                rb_draw_edit_point.IsChecked = true;
            };
        }

        /// <summary>
        /// The text tool works through an input binding rather than mouse routing alone: a left
        /// click on DrawTextThumb runs DrawTextCmd, with this button as its parameter. The binding
        /// lasts until another tool's handler clears InputBindings.
        /// </summary>
        private void rb_draw_text_normal_text_Checked(object sender, RoutedEventArgs e)
        {
            MouseGesture mouseGesture = new MouseGesture();
            mouseGesture.MouseAction = MouseAction.LeftClick;   //クリックで実行する。
            MouseBinding mouseBinding = new MouseBinding(DesignCommandsGovernor.Instance.DrawTextCmd.Command, mouseGesture); 
            mouseBinding.Gesture = mouseGesture;
            mouseBinding.CommandParameter = rb_draw_text_normal_text;
            DrawTextThumb.Instance.InputBindings.Add(mouseBinding);
            //Shift, Ctrl + Click での、前面、背面にもっていく動作を Hit Test
            //の対象に含めるか含めないか決める。
            SwitchHitTestDictionary.Instance.SwitchHitTest(false);
            // The state is recorded before the text thumb is prepared and before mouse input is
            // moved to index 5.
            SetGraphicToolbarState(GraphicToolbarState.DRAW_TEXT);

            (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.DRAW_TEXT) as DrawTextThumb).FitCalculation = _designPage.canvas_draw;
            (TypeDictionary<UIElement, int>.Instance.Create(MouseInputState.DRAW_TEXT) as DrawTextThumb).InitializeFlgOn();

            //マウスの入力先を切り替える
            MouseInputUtility.ChangeMouseInputUIElement(5, _designPage.canvas_draw._grid.Children);

            // Notifies OnButtonDrawText subscribers once the text tool is fully set up.
            if (_onButtonDrawText != null)
            {
                _onButtonDrawText(null, null);
            }
        }

        #region ツールの選択初期状態
        /// <summary>
        /// Passes the request for the initial tool selection on to the view model.
        /// </summary>
        public void InitializedSelect()
        {
            (DataContext as GraphicToolbarViewModel).InitializedSelect();
        }
        #endregion ツールの選択初期状態

        #region ImportButton
        /// <summary>
        /// Image import is handled entirely by the view model.
        /// </summary>
        private void bt_import_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as GraphicToolbarViewModel).ImportImage();
        }
        #endregion ImportButton

        #region 状態の変更
        /// <summary>
        /// Single point through which every tool handler records the current mode.
        /// </summary>
        private void SetGraphicToolbarState(int state)
        {
            GraphicToolbarState.Change(state);
        }
        #endregion 状態の変更

        /// <summary>
        /// Walks up the visual tree from the element actually pressed until it reaches this window.
        /// If no button or colour control is on that path, the press becomes a native window move.
        /// </summary>
        private void grahic_toolbar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press on a button or a colour control is theirs: moving the window from it would
            // take the mouse away before the click completes.
            for (DependencyObject d = e.OriginalSource as DependencyObject; d != null && d != this; d = VisualTreeHelper.GetParent(d))
            {
                if (d is ButtonBase || d == bt_paint_color || d == bt_line_color) return;
            }
            IntPtr _handle = (new WindowInteropHelper(this)).Handle;
            // The message goes to this window's own handle, so Windows moves the whole toolbar
            // while the button stays down.
            PostMessage(_handle, 0xA1, new IntPtr(2), IntPtr.Zero);
        }

        #region ツールバー移動

        bool isDragging = false;
        /// <summary>
        /// Pointer position at press, taken relative to this window because GetPosition is passed
        /// null.
        /// </summary>
        Point startPos;

        /// <summary>
        /// Records where the drag starts. While a curve or shape is still being drawn, the press is
        /// marked handled so the toolbar's controls do not react to it.
        /// </summary>
        private void toolbar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!isDragging)
            {
                startPos = e.GetPosition(null);
            }

            if (DrawCurvePanel.Instance.Drawing || DrawGraphicThumb.Instance.Drawing)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Moves the window by the pointer's offset from startPos once it passes the system drag
        /// threshold. For example, if the threshold were 4 and startPos were (10,10), a move to
        /// (15,12) exceeds it on X, so Left grows by 5 and Top by 2. Because positions are
        /// window-relative, moving the window brings the pointer back near startPos, and startPos
        /// itself never needs updating.
        /// </summary>
        private void toolbar_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point endPos = e.GetPosition(null);

                // ドラッグの最小限のオフセットにかかった場合...
                if (Math.Abs(endPos.X - startPos.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(endPos.Y - startPos.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    Left += endPos.X - startPos.X;
                    Top += endPos.Y - startPos.Y;
                }
            }
        }

        /// <summary>
        /// Ends the drag when the left button is released.
        /// </summary>
        private void toolbar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isDragging = false;
        }
        #endregion ツールバー移動

        #region 単色
        /// <summary>
        /// The press is marked handled before anything else, so it does not also reach the
        /// toolbar's drag handlers. Only single clicks open a dialog, and which one depends on the
        /// fill radio: solid opens the colour dialog, gradation opens the gradation dialog, and
        /// no-fill opens nothing.
        /// </summary>
        private void bt_paint_color_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;           
            if (e.ClickCount != 1)
            {
                return;
            }

            //テキストのアンカーを表示にする
            (DataContext as GraphicToolbarViewModel).ShowTextResizeAdorner();

            if ((bool)this.rb_paint_fill.IsChecked)
            {
                var vm = SolidFillColorViewModel.Instance as ColorDialogViewModel;

                // The colour dialog is told whether metallic ink is in use, taken from the main
                // window's view model, before it is shown.
                vm.IsUseMetallicInk = MainWindowViewModel.GetInstance().IsMetalicUse;
                vm.DecideColor(this);
            }
            //グラデーションの画面出す
            else if ((bool)this.rb_paint_gradation.IsChecked)
            {
                var dialog = GradationViewModel.Instance as GradationViewModel;
                dialog.DecideColor(this);
            }
        }
        #endregion 単色

        #region 線の色
        /// <summary>
        /// Same pattern as the paint colour button, but only a solid line fill opens a dialog; with
        /// no line fill, a click does nothing beyond showing the text adorners.
        /// </summary>
        private void bt_line_color_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (e.ClickCount != 1)
            {
                return;
            }

            //テキストのアンカーを表示にする
            (DataContext as GraphicToolbarViewModel).ShowTextResizeAdorner();

            if ((bool)this.rb_line_fill.IsChecked)
            {
                var vm = SolidLineColorViewModel.Instance as ColorDialogViewModel;

                vm.IsUseMetallicInk = MainWindowViewModel.GetInstance().IsMetalicUse;
                vm.DecideColor(this);
            }
        }
        #endregion 線の色

        #region ツールバー - 色をブチ込む
        /// <summary>
        /// All five fill and line handlers follow the same three steps: store the choice as the
        /// default for new graphics, call SetColorUndoRedo, then apply the value to the current
        /// graphics through the view model.
        /// </summary>
        private void rb_paint_fill_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as GraphicToolbarViewModel).SetDefaultFillType(VectorGraphicProperty.SolidFill);
            GraphicToolbarUtility.SetColorUndoRedo();
            (DataContext as GraphicToolbarViewModel).UpdatePaintFillProperty(VectorGraphicProperty.SolidFill);           
        }
        
        private void rb_paint_gradation_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as GraphicToolbarViewModel).SetDefaultFillType(VectorGraphicProperty.GradationFill);
            GraphicToolbarUtility.SetColorUndoRedo();
            (DataContext as GraphicToolbarViewModel).UpdatePaintFillProperty(VectorGraphicProperty.GradationFill);
        }

        private void rb_paint_nofill_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as GraphicToolbarViewModel).SetDefaultFillType(VectorGraphicProperty.FillNone);
            GraphicToolbarUtility.SetColorUndoRedo();
            (DataContext as GraphicToolbarViewModel).UpdatePaintFillProperty(VectorGraphicProperty.FillNone);
        }

        /// <summary>
        /// true means the line edge is drawn with colour; rb_line_nofill_Click passes false.
        /// </summary>
        private void rb_line_fill_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as GraphicToolbarViewModel).SetDefaultLineEdge(true);
            GraphicToolbarUtility.SetColorUndoRedo();
            (DataContext as GraphicToolbarViewModel).UpdateLineFillProperty(true);
        }

        private void rb_line_nofill_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as GraphicToolbarViewModel).SetDefaultLineEdge(false);
            GraphicToolbarUtility.SetColorUndoRedo();
            (DataContext as GraphicToolbarViewModel).UpdateLineFillProperty(false);
        }
        #endregion ツールバー - 色をブチ込む

        #region 全体表示
        /// <summary>
        /// Runs from Loaded and installs every callback that shared utilities use to reach this
        /// toolbar.
        /// </summary>
        void SetVariousFunction()
        {
            //ツールバー状態の更新
            SetUpdateToolbar();

            //曲線描画用のデリゲート設定
            SetCurveGraphicDelegates();

            //ツールの切替え
            UpdateSelectTool();
        }

        /// <summary>
        /// 描画状態の更新通知を受けたときの処理
        /// </summary>
        void SetUpdateToolbar()
        {
            // Lets GraphicToolbarUtility callers refresh the view model's graphic states without
            // holding a reference to this window.
            GraphicToolbarUtility.UpdateStates = delegate()
            {
                (DataContext as GraphicToolbarViewModel).UpdateGraphicStates();
            };
        }

        /// <summary>
        /// 曲線描画用のデリゲート
        /// </summary>
        void SetCurveGraphicDelegates()
        {
            //選択状態に切り替えるデリゲート
            CurveGraphicUtility.SetSelectionState = delegate()
            {      
                // Setting IsChecked fires the matching Checked handler, so outside code switches
                // tools by the same route as a click. If the button is already checked, the
                // handler does not run again.
                rb_draw_selection.IsChecked = true;
            };

            //頂点を変形状態に切り替えるデリゲート
            CurveGraphicUtility.SetEditPointState = delegate()
            {      
                rb_draw_edit_point.IsChecked = true;
            };

            //文字の編集に入ったとき、文字ツールに切り替えるデリゲート
            TextGraphic.SetTextEditState = delegate()
            {
                // When editing of existing text begins, this switches the toolbar to the text tool
                // and so rebuilds the text click binding.
                rb_draw_text_normal_text.IsChecked = true;
            };

            //複数選択状態に切り替えるデリゲート
            CurveGraphicUtility._setMultiThumb = delegate()
            {
                //マウスの入力先を切り替える
                TypeDictionary<UIElement, int>.Instance.Create(0);
                // Moves mouse input back to the index-0 element for multiple selection, without
                // changing any radio button or the recorded toolbar state.
                MouseInputUtility.ChangeMouseInputUIElement(0, _designPage.canvas_draw._grid.Children);
            };
        }

        void UpdateSelectTool()
        {
            // Raises EnumTool on the view model, so controls bound to the current tool refresh
            // after another component changes it.
            DesignToolUtility.UpdateGraphicToolbarAction = delegate()
            {
                (DataContext as GraphicToolbarViewModel).SendPropertyChanged("EnumTool");
            };
        }
        #endregion 全体表示

        #region 全体

        #region キー操作
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Every key previewed while this window has focus is passed to the shortcut utility.
            ShortCutKeyUtility.ShortCutKeyOperated(e);
        }
        #endregion キー操作

        #endregion 全体
    }
}
