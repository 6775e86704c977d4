/*
 * Validates the print-and-cut text boxes in a fixed order (width, height, size, X position, Y
 * position, copies, spacing) and stops at the first one that fails. For most failures, a non-NaN
 * value returned by the checker is written back to the PrintandCutProcessViewModel in DataContext,
 * and focus moves to the failing box. The caller only receives a boolean.
 */
using System.Windows.Controls;
using DataPool;
using GalvaVan.ViewModel;

namespace GalvaVan.ControlLibrary
{
	/// <summary>PrintandCut.xaml の相互作用ロジック</summary>
	public partial class PrintandCut : UserControl
	{
		/// <summary>印刷領域幅最小値</summary>
		static double AREAX_MIN = 25.4 ;
		/// <summary>印刷領域幅最大値</summary>
		static double AREAX_MAX = 480.2 ;
		/// <summary>印刷領域高さ最小値</summary>
		static double AREAY_MIN = 25.4 ;
		/// <summary>印刷領域高さ最大値</summary>
		static double AREAY_MAX = (double)(10000) ;
		/// <summary>サイズ最小値</summary>
		static double SIZE_MIN = 0.1 ;
		/// <summary>サイズ最大値</summary>
		static double SIZE_MAX = (double)(1000) ;
		/// <summary>配置X位置最小値</summary>
		static double POSX_MIN = (double)(0) ;
		/// <summary>配置X位置最大値</summary>
		static double POSX_MAX = 480.2;
		/// <summary>配置Y位置最小値</summary>
		static double POSY_MIN = (double)(0) ;
		/// <summary>配置Y位置最大値</summary>
		static double POSY_MAX = (double)(10000);
		/// <summary>コピー数最小値</summary>
		static int COPIES_MIN = 0;
		/// <summary>コピー数最大値</summary>
		static int COPIES_MAX = 99;
		/// <summary>配置間隔最小値</summary>
		static double ARRAYS_MIN = (double)(0);
		/// <summary>配置間隔最大値</summary>
		static double ARRAYS_MAX = (double)(100);
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PrintandCut()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// 入力値の判定を行う
		/// </summary>
		/// <param name="dlg">メッセージダイアログ表示元のウィンドウ</param>
		/// <returns>true:正常值 false:異常値</returns>
		public bool CheckInputValues(System.Windows.Window dlg)
		{
            // The unit preference is read once and passed only to the length fields (width,
            // height, X, Y); size and spacing always pass false instead.
            bool isInch = DataPool.DataPool.Instance.Preference.IsUnitInch;

            double resultValue = 0;
            // Width is checked against 25.4 to 480.2. The write-back in this branch and the later
            // ones needs DataContext to be a PrintandCutProcessViewModel, otherwise the cast
            // yields null and the assignment throws.
            if (GalvaVan.Utilities.TextInputEstimateUtility.EstimateTextBoxInput(this.prncut_tbox_width, AREAX_MIN, AREAX_MAX, isInch, dlg, out resultValue)== false)
            {
                // A NaN result leaves PrintableAreaWidth untouched; any other result overwrites it
                // even though the check failed.
                if (!double.IsNaN(resultValue))
                {
                    (this.DataContext as PrintandCutProcessViewModel).PrintableAreaWidth = resultValue;
                }

                // Focus moves to the failing box before returning false, so the user lands on the
                // field to correct.
                GalvaVan.Utilities.InputValueUtility.TextBoxFoucus(this.prncut_tbox_width);
                return false;
            }
            if (GalvaVan.Utilities.TextInputEstimateUtility.EstimateTextBoxInput(this.prncut_tbox_height, AREAY_MIN, AREAY_MAX, isInch, dlg, out resultValue) == false)
            {
                if (!double.IsNaN(resultValue))
                {
                    (this.DataContext as PrintandCutProcessViewModel).PrintableAreaHeight = resultValue;
                }

                GalvaVan.Utilities.InputValueUtility.TextBoxFoucus(this.prncut_tbox_height);
                return false;
            }
            // Size is checked against 0.1 to 1000 with the inch flag forced to false, and only
            // PrintableSizeScaleX receives the returned value.
            if (GalvaVan.Utilities.TextInputEstimateUtility.EstimateTextBoxInput(this.prncut_tbox_size, SIZE_MIN, SIZE_MAX, false, dlg, out resultValue) == false)
            {
                if (!double.IsNaN(resultValue))
                {
                    (this.DataContext as PrintandCutProcessViewModel).PrintableSizeScaleX = resultValue;
                }

                GalvaVan.Utilities.InputValueUtility.TextBoxFoucus(this.prncut_tbox_size);
                return false;
            }
            if (GalvaVan.Utilities.TextInputEstimateUtility.EstimateTextBoxInput(this.prncut_tbox_Xpostion, POSX_MIN, POSX_MAX, isInch, dlg, out resultValue) == false)
            {
                if (!double.IsNaN(resultValue))
                {
                    (this.DataContext as PrintandCutProcessViewModel).PositionLeft = resultValue;
                }

                GalvaVan.Utilities.InputValueUtility.TextBoxFoucus(this.prncut_tbox_Xpostion);
                return false;
            }
            if (GalvaVan.Utilities.TextInputEstimateUtility.EstimateTextBoxInput(this.prncut_tbox_Ypostion, POSY_MIN, POSY_MAX, isInch, dlg, out resultValue) == false)
            {
                if (!double.IsNaN(resultValue))
                {
                    (this.DataContext as PrintandCutProcessViewModel).PositionTop = resultValue;
                }

                GalvaVan.Utilities.InputValueUtility.TextBoxFoucus(this.prncut_tbox_Ypostion);
                return false;
            }
            // Copies use the text box's own CheckTextBoxInput over 0 to 99; on failure nothing is
            // written back and focus is not moved.
            if (this.prncut_tbox_copies.CheckTextBoxInput((double)COPIES_MIN, (double)COPIES_MAX, dlg, out resultValue) == false)
            {
                return false;
            }
            // Spacing (0 to 100, inch flag false) is checked last, and a non-NaN returned value
            // goes to Gulf.
            if (GalvaVan.Utilities.TextInputEstimateUtility.EstimateTextBoxInput(this.prncut_tbox_array, ARRAYS_MIN, ARRAYS_MAX, false, dlg, out resultValue) == false)
            {
                if (!double.IsNaN(resultValue))
                {
                    (this.DataContext as PrintandCutProcessViewModel).Gulf = resultValue;
                }

                GalvaVan.Utilities.InputValueUtility.TextBoxFoucus(this.prncut_tbox_array);
                return false;
            }
			// Reached only when all seven boxes pass.
			return true;
		}
	}
}
