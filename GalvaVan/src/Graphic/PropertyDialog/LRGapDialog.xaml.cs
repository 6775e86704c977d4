using System;
using System.Windows;
using System.Windows.Controls;
using GalvaVan.ViewModel;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using DataPool;
using GalvaVan.ViewModel.GraphicPropertyViewModels;
using GalvaVan.States;

namespace GalvaVan.Graphic.PropertyDialog
{
	public partial class LRGapDialog : Window
	{
		/// <summary>
		/// 間隔の最小値
		/// </summary>
		private static double GAP_MIN = -1000.0;

		/// <summary>
		/// 間隔の最大値
		/// </summary>
		private static double GAP_MAX = 1000.0;

		public LRGapDialog()
		{
			this.InitializeComponent();

			// 値格納
			this.DataContext = new LRGapViewModel()
			{
				IsInchUnit = DataPool.DataPool.Instance.Preference.IsUnitInch,
				Gap = GraphicPropertyDictionary.Instance.LRGapValue,
			};

			this.lrgap_tblock_unit.Text = DataPool.DataPool.Instance.Preference.IsUnitInch ? "inch" : "mm";

			// ダイアログ操作オブジェクト登録
			ActivateDialogState.SetActivityWindow(this);
		}

		/// <summary>
		/// OKボタン動作
		/// </summary>
		private void lrgap_bt_OK_Click(object sender, RoutedEventArgs e)
		{
			// Enter presses OK without moving the focus, so the box being typed in has not passed
			// its text to the view model yet; focusing OK makes it do so.
			this.lrgap_bt_OK.Focus();

			// 入力数値チェック
			if (!this.CheckGapInput())
			{
				// An invalid entry leaves the dialog open with the text box focused; no undo step
				// or alignment is performed.
				return;
			}

			// UNDOのヒストリを1回分戻します。
			MasterDesignDataModel.GetInstance().SetPreviousDocument();

			// 実行
			(DataContext as LRGapViewModel).AlignExecute();

			// 値保存
			GraphicPropertyDictionary.Instance.LRGapValue = (DataContext as LRGapViewModel).Gap;

			// UNDO/REDO
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();

			// History is stepped back before aligning and transitioned after storing the gap, so
			// the alignment forms one undo entry.
			this.Close();
		}

		/// <summary>
		/// キャンセルボタン動作
		/// </summary>
		private void lrgap_bt_cancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// ウインドウクローズ時の動作
		/// </summary>
		private void Window_Closed(object sender, EventArgs e)
		{
			// ダイアログ操作状態解除
			ActivateDialogState.ClearActivityWindow();
		}

		/// <summary>
		/// 入力数値チェック
		/// </summary>
		private bool CheckGapInput()
		{
			// Stays NaN-checked below: the view model gap is only overwritten when the estimate
			// yields a number.
			double d = 0;
			// The same unit preference as the view model is used, so limits of -1000 to 1000 are
			// checked in the unit shown.
			bool unit = DataPool.DataPool.Instance.Preference.IsUnitInch;

			// 数値入力チェック
			if (!TextInputEstimateUtility.EstimateTextBoxInput(this.lrgap_tbox_gap, GAP_MIN, GAP_MAX, unit, this, out d))
			{
				// 制御値設定
				if (!double.IsNaN(d))
				{
					(DataContext as LRGapViewModel).Gap = d;
				}

				// テキストボックスにフォーカスを与える
				InputValueUtility.TextBoxFoucus(this.lrgap_tbox_gap);

				return false;
			}

			return true;
		}
	}
}
