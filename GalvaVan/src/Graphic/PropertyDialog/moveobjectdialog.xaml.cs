/*
 * Moves the current selection to X, Y coordinates typed by the user. The constructor sets a
 * GraphicMoveViewModel as DataContext. On OK, the inputs are checked and stored on that view
 * model, and the checked anchor radio button picks the point of the selection that lands there.
 * The move then runs between the two MasterDesignDataModel undo calls, and the dialog closes.
 */
using System.Windows;
using System.Windows.Controls;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.ViewModel.GraphicPropertyViewModels;

namespace GalvaVan.Graphic.PropertyDialog
{
	/// <summary>
	/// MoveObjectDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class MoveObjectDialog : Window
	{

		#region コンストラクタ

		public MoveObjectDialog()
		{
			InitializeComponent();
			this.DataContext = new GraphicMoveViewModel();
			// The same IsUnitInch flag is read again in btn_OK_Click to scale the input, so the
			// labels and the scaling agree.
			tbox_obj_pos_X_unit.Text = tbox_obj_pos_Y_unit.Text = DataPool.DataPool.Instance.Preference.IsUnitInch ? "inch" : "mm";

		}

        #endregion
		#region  イベント

		void btn_OK_Click(object sender, RoutedEventArgs e)
		{
			double x, y;
			if (!InputValueUtility.IsNumericalValue(tbox_obj_pos_X, this, out x) ||
				!InputValueUtility.IsNumericalValue(tbox_obj_pos_Y, this, out y))
			{
				// If either box fails the check, the dialog stays open and nothing is moved.
				return;
			}

			// Positions are typed in the unit shown and kept in millimetres.
			double unit = DataPool.DataPool.Instance.Preference.IsUnitInch ? InputValueUtility.INCH : 1.0;
			var vm = this.DataContext as GraphicMoveViewModel;
			vm.PositionX = x * unit;
			vm.PositionY = y * unit;

			// The chosen radio button picks the point of the selection that is moved to X, Y.
			double ratioX = (rb_obj_pos_UL.IsChecked == true || rb_obj_pos_CL.IsChecked == true || rb_obj_pos_LL.IsChecked == true) ? 0.0
						  : (rb_obj_pos_UR.IsChecked == true || rb_obj_pos_CR.IsChecked == true || rb_obj_pos_LR.IsChecked == true) ? 1.0 : 0.5;
			// When no left or right button is checked, ratioX falls to 0.5. For example, UC gives
			// ratioX 0.5 and ratioY 0.0.
			double ratioY = (rb_obj_pos_UL.IsChecked == true || rb_obj_pos_UC.IsChecked == true || rb_obj_pos_UR.IsChecked == true) ? 0.0
						  : (rb_obj_pos_LL.IsChecked == true || rb_obj_pos_LC.IsChecked == true || rb_obj_pos_LR.IsChecked == true) ? 1.0 : 0.5;

			// SetPreviousDocument runs before the move and TransitionUndoRedoList after it, so the
			// document is taken as it stood before the change.
			MasterDesignDataModel.GetInstance().SetPreviousDocument();
			vm.MoveSelectedDocument(ratioX, ratioY);
			MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
			Close();
		}

		/// <summary>
		/// Closes without touching the view model or the document.
		/// </summary>
		void btn_cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

        #endregion
	}
}
