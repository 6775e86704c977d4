using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Dictionary;
using GalvaVan.ViewModel.GraphicPropertyViewModels;
using GalvaVan.States;

using DataPool;

namespace GalvaVan.Graphic.PropertyDialog {
	public partial class OffsetShapeDialog : Window {
		//#region 定数
		private static double OFFSET_MIN = 0.1;//オフセット値最小
		private static double OFFSET_MAX = 1000.0;//オフセット値最大
		//#endregion

		/// <summary>
		/// コンストラクタ・ダイアログの作成
		/// </summary>
		public OffsetShapeDialog() {
			InitializeComponent();
			System.Xml.Linq.XElement selectshape = MasterDesignViewModel.GetInstance().SelectedDocument[0];// 選択図形取得

			// ViewModel初期化処理
			this.DataContext = new OffsetShapeViewModel(selectshape) {
				IsInchUnit = DataPool.DataPool.Instance.Preference.IsUnitInch,//環境設定情報(単位)
				Offset = GraphicPropertyDictionary.Instance.OffsetValue
			};
			// The dialog opens with the direction used on the last successful run.
			bool isinternal = GraphicPropertyDictionary.Instance.IsInternal;
			(this.DataContext as OffsetShapeViewModel).SetDirection(isinternal);
			offset_rb_inside.IsChecked = isinternal;
			offset_rb_outside.IsChecked = !isinternal;
			offset_tblock_offset_unit.Text = DataPool.DataPool.Instance.Preference.IsUnitInch ? "inch" : "mm";

			// 重複ウィンドウアクティベート防止
			ActivateDialogState.SetActivityWindow(this);
		}

		//#region 実行ボタンイベント
		/// <summary>
		/// 実行ボタン押下イベント
		/// </summary>
		private void offset_bt_ok_Click(object sender, RoutedEventArgs e) {
			// Enter presses OK without moving the focus, so the box being typed in has not passed
			// its text to the view model yet; focusing OK makes it do so.
			offset_bt_ok.Focus();
			// 入力チェック-オフセット値
			if (!CheckOffsetInput()) {
				InputValueUtility.TextBoxFoucus(offset_tbox_offset);
				return;
			} // if

			(this.DataContext as OffsetShapeViewModel).SetDirection(offset_rb_inside.IsChecked == true);
			// The backup is taken before the offset runs so that undo can return to the shape as
			// it was; it must come before OffsetExcute.
			MasterDesignDataModel.GetInstance().SetPreviousDocument();// Undo-Redo用バックアップ作成
			//オフセット処理:連結図形を展開していた場合、選択図形が置き換わるので注意する
			if (!(this.DataContext as OffsetShapeViewModel).OffsetExcute(this)) {
				// 処理時エラー発生通知はProcessor内で出している
				MasterDesignDataModel.GetInstance().ClearPreviousDocument();//失敗したら最後のBackupを破棄。
				// On failure the backup was just discarded, so nothing is saved and the undo list
				// is not advanced.
				return;
			} // if

			//設定値保存
			GraphicPropertyDictionary.Instance.OffsetValue = (this.DataContext as OffsetShapeViewModel).Offset;
			//オフセットウィンドウを開くときの初期値が直前に設定した方向になる
			bool isinternal = false;
			// Only an inward offset is remembered as internal; any other direction is stored as
			// outward.
			if ((this.DataContext as OffsetShapeViewModel).EnumDirection == OffsetShapeViewModel.OffsetDirectionEnum.Internal) {
				isinternal = true;
			}
			GraphicPropertyDictionary.Instance.IsInternal = isinternal;
			// The undo step is recorded only after a successful offset, once the last distance and
			// direction are saved.
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();

			// オフセットダイアログ画面を閉じる
			Close();
		}
		//#endregion

		//#region キャンセルボタンイベント
		/// <summary>
		/// キャンセルボタン押下イベント
		/// </summary>
		private void offset_bt_cancel_Click(object sender, RoutedEventArgs e) {
			Close();
		}
		//#endregion

		//#region ウィンドウ閉じるイベント
		/// <summary>
		/// ウィンドウ閉じるイベント
		/// </summary>
		private void Window_Closed(object sender, EventArgs e) {
			// Every close path, including cancel, releases the single-dialog registration made in
			// the constructor.
			ActivateDialogState.ClearActivityWindow();
		}
		//#endregion

		//#region 入力値の検査(TextBox/TextBlock)
		/// <summary>
		/// オフセット値入力チェック
		/// </summary>
		/// <returns>true:正常 / false:エラー</returns>
		private bool CheckOffsetInput() {
			double raw_offset;
			bool isInchUnit = DataPool.DataPool.Instance.Preference.IsUnitInch;//環境設定情報(単位)
			// The bounds are checked together with the inch flag, so the range depends on the unit
			// currently set.
			if (!TextInputEstimateUtility.EstimateTextBoxInput(offset_tbox_offset, OFFSET_MIN, OFFSET_MAX, isInchUnit, this, out raw_offset)) {
				// When the check rejects the entry but still yields a number, that number is
				// written back to the view model so the box shows it.
				if (!double.IsNaN(raw_offset)) { (this.DataContext as OffsetShapeViewModel).Offset = raw_offset; }	// 値を再取得
				InputValueUtility.TextBoxFoucus(offset_tbox_offset);	// フォーカスを当てる
				return false;												// メッセージ表示処理は計算処理も行うため、メソッド内部で処理
			} // if

			return true;
		}
		//#endregion
	}
}
