/*
 * Shows a dialog for a gap value, with its unit shown as inch or mm from the preferences, and on
 * OK checks the typed text against -1000..1000 before running the view model's alignment. The gap
 * starts from the value last kept in GraphicPropertyDictionary and is written back there after a
 * successful OK, so the next dialog opens with it. The window registers itself with
 * ActivateDialogState when built, and Window_Closed clears it.
 */
using System.Windows;
using System.Windows.Controls;

using GalvaVan.ViewModel.GraphicPropertyViewModels;
using GalvaVan.Dictionary;
using DataPool;
using GalvaVan.Utilities;
using GalvaVan.States;
using GalvaVan.ViewModel;

namespace GalvaVan.Graphic.PropertyDialog
{
    /// <summary>
    /// Interaction logic for TBGapDialog.xaml
    /// </summary>
    public partial class TBGapDialog : Window
    {
        /// <summary>
        /// Range limits handed to EstimateTextBoxInput together with the unit flag.
        /// </summary>
        private static double GAP_MIN = -1000;
        private static double GAP_MAX = 1000;

        public TBGapDialog()
        {
            InitializeComponent();

            // The view model gets the unit flag and the remembered gap before the window is shown,
            // so the bindings start from them.
            this.DataContext = new TBGapViewModel()
            {
                IsInchUnit = DataPool.DataPool.Instance.Preference.IsUnitInch,
                Gap = GraphicPropertyDictionary.Instance.TBGapValue
            };

            this.tbgap_tblock_unit.Text = DataPool.DataPool.Instance.Preference.IsUnitInch ? "inch" : "mm";

            ActivateDialogState.SetActivityWindow(this);
        }

        private void tbgap_bt_OK_Click(object sender, RoutedEventArgs e)
        {
            // Enter presses OK without moving the focus, so the box being typed in has not passed
            // its text to the view model yet; focusing OK makes it do so.
            this.tbgap_bt_OK.Focus();

            // A rejected input leaves the dialog open and the document untouched, since nothing
            // below runs.
            if (!CheckGapInput()) return;

            // The alignment runs between these two calls on the shared model; keep that order.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            (this.DataContext as TBGapViewModel).AlignExecute();
            // Stored only after the alignment returns, so the next dialog opens with this gap.
            GraphicPropertyDictionary.Instance.TBGapValue = (this.DataContext as TBGapViewModel).Gap;
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();

            this.Close();
        }

        private void tbgap_bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            ActivateDialogState.ClearActivityWindow();
        }

        /// <summary>
        /// Returns true when the text passes the check. On failure, a value reported by the check
        /// that is not NaN is written into the view model's Gap, and focus goes back to the box so
        /// the user can correct it.
        /// </summary>
        private bool CheckGapInput()
        {
            double value = 0;
            bool IsInchUnit = DataPool.DataPool.Instance.Preference.IsUnitInch;
            if (!TextInputEstimateUtility.EstimateTextBoxInput(tbgap_tbox_gap,
                GAP_MIN, GAP_MAX, IsInchUnit, this, out value))
            {
                if (!double.IsNaN(value))
                {
                    (this.DataContext as TBGapViewModel).Gap = value;
                }
                InputValueUtility.TextBoxFoucus(tbgap_tbox_gap);
                return false;
            }
            return true;
        }
    }
}
