/*
 * Drives the context bar shown when several shapes are selected. Initialization builds a
 * MultiGraphicContextBarViewModel from the first selected document and points the line-width combo
 * box at that view model's thickness list; the handlers then forward user actions to that view
 * model or to delegates in GraphicPropertyDictionary. Typed line widths are checked against the
 * list and against a 0.1 to 100 range before they are applied, and a line type is applied by its
 * combo index. Mirror, alignment and shape-combining buttons wrap each view-model call between
 * MasterDesignDataModel.SetPreviousDocument and TransitionUndoRedoList.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Xml.Linq;

using GalvaVan.ViewModel;
using GalvaVan.ViewModel.GraphicContextBarViewModels;
using GalvaVan.Dictionary;
using GalvaVan.GraphicDesignContextBar.CustomComboBox;

namespace GalvaVan.GraphicDesignContextBar
{
    /// <summary>
    /// MultiGraphicContextBar.xaml の相互作用ロジック
    /// </summary>
    public partial class MultiGraphicContextBar : GraphicContextBar
    {
        #region コンストラクタ

        /// <summary>
        /// 複数図形のコンテキストバーのインスタンス初期化
        /// </summary>
        public MultiGraphicContextBar()
        {
            InitializeComponent();

            //コンボボックスのイベント設定
            cb_linewidth.TextEdited += new CustomEditComboBox.CustomEventHandler(this.cb_LineWidth_TextEdited);

            // Only these two combo events are subscribed in the constructor. The line-type handler
            // ignores index -1, which is the value InitializedContextBar sets.
            cb_linetype.SelectionChanged += new SelectionChangedEventHandler(this.cb_Linetype_SelectionChanged);
        }
        #endregion

        #region 初期化
		/// <summary>
		/// GraphicContextBarの初期化
		/// </summary>
		/// <param name="x">XElement型の図形データ</param>
        public override void InitializedContextBar(System.Xml.Linq.XElement x)
        {
            //選択図形の数が0であれば終了
            if (MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1)
            {
                // With no selection there is no document to build the view model from, so the bar
                // reports an error and clears the selected context bars instead of indexing
                // SelectedDocument[0].
                MessageBox.Show("MultiContextBar::InitializedContextBar() Error!");
				MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
                return;
            }

            // The view model is built from SelectedDocument[0], the first selected document. The
            // handlers below all reach it through DataContext, so they rely on this method having
            // run first.
            this.DataContext = new MultiGraphicContextBarViewModel(MasterDesignViewModel.GetInstance().SelectedDocument[0]);

			// Resetting both combos to no selection leaves them blank for the new selection. If
			// this raises SelectionChanged, the line-type handler's -1 guard keeps it from
			// applying a line type to the shapes.
			cb_linewidth.SelectedIndex = -1;

			cb_linetype.SelectedIndex = -1;

            //線幅コンボボックス
            cb_linewidth.DataContext = (this.DataContext as MultiGraphicContextBarViewModel)._lineThickItems;
        }
        #endregion

        #region Event Handlers

        //Object's PropertyEditor ComboBox Event Handlers
        #region Width's ComboBox Event Handlers
        private void cb_Linewidth_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Only reads the selected item; nothing is applied to the shapes here.
            object selected_item = (sender as CustomEditComboBox).SelectedItem;
        }


        /// <summary>
        /// 線幅コンボボックスのテキスト編集時のイベント
        /// </summary>
        /// <param name="text"></param>
        private void cb_LineWidth_TextEditing(string text)
        {
            //実際のSelectしたIndexが -1 だったら, そのまま帰る.
            if (cb_linewidth.SelectedIndex == -1)
            {
                // With no item selected, nothing is applied while typing. Otherwise the raw text
                // goes straight to SetMultiLineThickness, without the range check done in
                // cb_LineWidth_TextEdited.
                return;
            }

            (DataContext as MultiGraphicContextBarViewModel).SetMultiLineThickness(text);
        }

        /// <summary>
        /// 線幅コンボボックスのテキスト編集完了時のイベント
        /// </summary>
        /// <param name="text"></param>
        private void cb_LineWidth_TextEdited(string text)
        {
            // Here the DataContext is read as ObjectContextBarViewModel, the type whose
            // _lineThickItems and GetLineThickness are used below.
            ObjectContextBarViewModel vm = this.DataContext as ObjectContextBarViewModel;

            //すでに登録されているアイテム
            if (vm._lineThickItems.Contains(text))
            {
                // Text already in the thickness list needs no check or insertion. Returning here
                // also skips the focus change at the end.
                return;
            }

            //数値変換
            double d;
            // The TryParse result is not checked: unparsable text leaves d at 0, which then fails
            // the range check below.
            double.TryParse(text, out d);

            //指定範囲外
            if (d < 0.1 || 100 < d)
            {
                // Out-of-range or unparsable input is undone by restoring the current thickness
                // text. For example, "150" and "abc" (d = 0) are reverted, while "2.5" passes and
                // is applied. Both bounds, 0.1 and 100, are accepted.
                cb_linewidth.editableCB.Text = vm.GetLineThickness();
                return;
            }

            //線幅コンボボックスに結果を反映
            this.SetLineThickToComboBox(cb_linewidth.editableCB, vm, text);

            //テキストボックスの編集が終わったらフォーカスを外す
            Keyboard.Focus((IInputElement)this);
        }

        /// <summary>
        /// 線幅コンボボックスを閉じた時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_Linewidth_DropDownClosed(Object sender, EventArgs e)
        {
            //Eventを起こしたオブジェクトの型判定
            if (!(sender is CustomEditComboBox) || (sender as CustomEditComboBox).SelectedItem == null)
            {
                // The sender check guards the casts below. A null SelectedItem means the list
                // closed without a pick, so nothing is applied.
                return;
            }

            // The item's ToString text is the thickness string the view model receives, in the
            // same form as typed text.
            string item = (sender as CustomEditComboBox).SelectedItem.ToString();

            //マルチ図形の線幅設定
            (DataContext as MultiGraphicContextBarViewModel).SetMultiLineThickness(item);
            // Moving focus to the bar takes it off the combo box once the pick is applied.
            Keyboard.Focus((IInputElement)this);
        }
		#endregion

		#region Linetype's ComboBox Event Handlers
		/// <summary>
		/// 線種コンボボックスの要素選択時のイベント
		/// </summary>
		/// <param name="sender">イベントを発生させたオブジェクト</param>
		/// <param name="e">WPFのイベントの内容</param>
		private void cb_Linetype_SelectionChanged(Object sender, SelectionChangedEventArgs e)
		{
			//実際のSelectしたIndexが-1だったら、Linetypeに対して何もしないでそのまま返る
			if (cb_linetype.SelectedIndex == -1)
			{
				// -1 appears after InitializedContextBar resets the combo, and ignoring it keeps a
				// reset from being applied as a line type. Any other index is itself the value
				// passed to SetMultiLineType, so the order of the combo's items decides which line
				// type each pick sends.
				return;
			}

			(DataContext as MultiGraphicContextBarViewModel).SetMultiLineType(cb_linetype.SelectedIndex);
		}

		/// <summary>
		/// 線種コンボボックスを閉じた時のイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cb_Linetype_DropDownClosed(Object sender, EventArgs e)
		{
			// Only returns keyboard focus to the bar; the line type itself is applied in
			// SelectionChanged.
			Keyboard.Focus((IInputElement)this);
		}
		#endregion

		#region Objects Plot Event Method
		/// <summary>
		/// 図形の反転ボタンクリック時に反転ボタンに登録されている処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void btn_MirrorHorizontal_Click(Object sender, RoutedEventArgs e)
		{
			// SetPreviousDocument runs before the view model changes the shapes and
			// TransitionUndoRedoList runs after. Every mirror, alignment and combine handler uses
			// this same bracket, and keeping the order is what places the change between the two
			// undo calls.
			MasterDesignDataModel.GetInstance().SetPreviousDocument();

			(DataContext as MultiGraphicContextBarViewModel).SetMultiHorizontalMirror();

			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

		/// <summary>
		/// Same bracket as the horizontal mirror, with the vertical mirror in between.
		/// </summary>
		public override void btn_MirrorVertical_Click(Object sender, RoutedEventArgs e)
		{
			MasterDesignDataModel.GetInstance().SetPreviousDocument();

			(DataContext as MultiGraphicContextBarViewModel).SetMultiVerticalMirror();

			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}
		#endregion

		#region Alignment Event Method
		/// <summary>
		/// Alliment takes a mode number and a direction string. Left, center and right pass 0, 1
		/// and 2 with "Left"; top, middle and bottom pass 3, 4 and 5 with "Top", so bottom is 5 and
		/// middle is 4 despite the order of these handlers.
		/// </summary>
		private void bt_objsalign_left_Click(object sender, RoutedEventArgs e)
		{
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
			
			(DataContext as MultiGraphicContextBarViewModel).Alliment(0, "Left");
			
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

		private void bt_objsalign_center_Click(object sender, RoutedEventArgs e)
		{
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
			
			(DataContext as MultiGraphicContextBarViewModel).Alliment(1, "Left");
			
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

		private void bt_objsalign_right_Click(object sender, RoutedEventArgs e)
		{
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
			
			(DataContext as MultiGraphicContextBarViewModel).Alliment(2, "Left");
			
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

		private void bt_objsalign_top_Click(object sender, RoutedEventArgs e)
		{
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
			
			(DataContext as MultiGraphicContextBarViewModel).Alliment(3, "Top");
			
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

		private void bt_objsalign_bottom_Click(object sender, RoutedEventArgs e)
		{
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
			
			(DataContext as MultiGraphicContextBarViewModel).Alliment(5, "Top");
			
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

		private void bt_objsalign_middle_Click(object sender, RoutedEventArgs e)
		{
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
			
			(DataContext as MultiGraphicContextBarViewModel).Alliment(4, "Top");
			
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

		/// <summary>
		/// The gap buttons and the transform button call delegates stored under a key in
		/// GraphicPropertyDictionary. They add no SetPreviousDocument/TransitionUndoRedoList
		/// bracket of their own.
		/// </summary>
		private void bt_objsalign_LRgap_Click(object sender, RoutedEventArgs e)
		{
			GraphicPropertyDictionary.Instance["LRGap"]();
		}

		private void bt_objsalign_TBgap_Click(object sender, RoutedEventArgs e)
		{
			GraphicPropertyDictionary.Instance["TBGap"]();
		}
		#endregion

		#region Transforms buttons event method
		private void bt_objs_transform_Click(Object sender, RoutedEventArgs e)
		{
			GraphicPropertyDictionary.Instance["ObjectProperty"]();
		}
		#endregion

        #region 整形機能
        /// <summary>
        /// Combine's first argument picks the operation: weld passes 0, minus passes 1 and overlap
        /// passes 2, each with 0 as the second argument.
        /// </summary>
        private void bt_objsedit_shaping_weld_Click(object sender, RoutedEventArgs e)
        {
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            var viewmodel = this.DataContext as MultiGraphicContextBarViewModel;
            viewmodel.Combine(0, 0);

			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

        private void bt_objsedit_shaping_overlap_Click(Object sender, RoutedEventArgs e)
        {
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            var viewmodel = this.DataContext as MultiGraphicContextBarViewModel;
            viewmodel.Combine(2, 0);

			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}

        private void bt_objsedit_shaping_minus_Click(Object sender, RoutedEventArgs e)
        {
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
			
			var viewmodel = this.DataContext as MultiGraphicContextBarViewModel;
            viewmodel.Combine(1, 0);
			
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
		}
        #endregion

        #endregion
    } // class MultiGraphicContextBar
} // namespace GalvaVan.GraphicDesignContextBar
