/*
 * A preferences window that edits settings through a PreferenceViewModel created in its
 * constructor. Browse picks the contents folder. OK checks both grid spacing boxes, saves through
 * the view model and tells every open design page that its grid may have changed. Cancel sets
 * DialogResult to false, and OnClosed then restores the view model's properties. The window
 * registers itself with ActivateDialogState when built and clears that registration in
 * Window_Closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using GalvaVan.States;
using DataPool;

namespace TorvaTro
{
	public partial class PreferenceDialog : Window
	{
		/// <summary>
		/// Bounds for the grid spacing boxes, passed to the validator together with the current
		/// inch/unit flag.
		/// </summary>
		private static double VERTICAL_MIN   = 0.5;
		private static double VERTICAL_MAX   = 100.0;
		private static double HORIZONTAL_MIN = 0.5;
		private static double HORIZONTAL_MAX = 100.0;

		public PreferenceDialog()
		{
			InitializeComponent();

			PreferenceViewModel viewModel = new PreferenceViewModel();
			this.DataContext = viewModel;

			// Paired with ClearActivityWindow in Window_Closed.
			ActivateDialogState.SetActivityWindow( this);
		}

		private void pref_bt_browse_Click( object sender, RoutedEventArgs e)
		{
			PreferenceViewModel preferenceSetting = this.DataContext as PreferenceViewModel;

			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.ShowNewFolderButton = false;
			folderBrowserDialog.Description = "ライブラリーファイルの参照先のフォルダを選択してください。";
			// The browser opens at the current ContentsPath, and cancelling it leaves that path
			// unchanged.
			folderBrowserDialog.SelectedPath = preferenceSetting.ContentsPath;

			if ( folderBrowserDialog.ShowDialog() ==  System.Windows.Forms.DialogResult.Cancel) {
				return;
			}

			preferenceSetting.ContentsPath = folderBrowserDialog.SelectedPath;
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed( e);

			// Properties are restored only when DialogResult was explicitly set to false. A null
			// result skips the restore.
			if ( this.DialogResult.GetValueOrDefault() == false  &&  this.DialogResult.HasValue == true) {
				PreferenceViewModel preferenceSetting = this.DataContext as PreferenceViewModel;
				preferenceSetting.RestoreProperty();
			}
		}

		private void pref_bt_ok_Click( object sender, RoutedEventArgs e)
		{
			if ( CheckInputValue() == false) {
				return;
			}

			PreferenceViewModel preferenceSetting = this.DataContext as PreferenceViewModel;
			preferenceSetting.SaveProperty( this);
			// The open sheets draw their grid from the preference: tell them it may have changed.
			foreach (DesignPageViewModel page in MainWindowViewModel.GetInstance().TabPageViewModels.OfType<DesignPageViewModel>()) {
				page.SendPropertyChanged( "GridInterval", "GridType");
			}

			// Setting true here keeps OnClosed from restoring the saved properties.
			this.DialogResult = true;
			this.Close();
		}

		private void pref_bt_cancel_Click( object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
			this.Close();
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			ActivateDialogState.ClearActivityWindow();
		}

		public void SelectTabItem( int index)
		{
			pref_tabctrl_items.SelectedIndex = index;
		}

		private bool CheckInputValue()
		{
			double setValue = 0.0f;

			bool isUnitInch = DataPool.DataPool.Instance.Preference.IsUnitInch;

			// The horizontal box is checked first and the method returns on the first failure, so
			// only one box gets focus. When the validator hands back a non-NaN value, it is
			// written into the view model before focusing.
			if ( TextInputEstimateUtility.EstimateTextBoxInput( pref_tbox_horizontal_grid, HORIZONTAL_MIN, HORIZONTAL_MAX, isUnitInch, this, out setValue) == false) {
				if ( double.IsNaN( setValue) == false) {
					PreferenceViewModel preferenceData = this.DataContext as PreferenceViewModel;
					preferenceData.GridSpacingX = setValue;
				}

				InputValueUtility.TextBoxFoucus( pref_tbox_horizontal_grid);
				return false;
			}

			setValue = 0.0f;
			if ( TextInputEstimateUtility.EstimateTextBoxInput( pref_tbox_vertical_grid, VERTICAL_MIN, VERTICAL_MAX, isUnitInch, this, out setValue) == false) {
				if ( double.IsNaN( setValue) == false) {
					PreferenceViewModel preferenceData = this.DataContext as PreferenceViewModel;
					preferenceData.GridSpacingY = setValue;
				}

				InputValueUtility.TextBoxFoucus( pref_tbox_vertical_grid);
				return false;
			}

			return true;
		}
	}
}
