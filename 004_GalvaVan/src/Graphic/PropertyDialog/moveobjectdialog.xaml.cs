using System.Windows;
using System.Windows.Controls;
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
			// Each dialog owns a fresh GraphicMoveViewModel.
			this.DataContext = new GraphicMoveViewModel();

		}

        #endregion
		#region  イベント

		void btn_OK_Click(object sender, RoutedEventArgs e)
		{
			// Neither button sets DialogResult, so ShowDialog returns false after OK too.
			Close();
		}

		void btn_cancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

        #endregion
	}
}
