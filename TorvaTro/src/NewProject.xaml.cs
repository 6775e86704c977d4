using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataPool;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;

namespace TorvaTro
{
    using GalvaVan.States;

    /// <summary>
    /// デザイン作成ダイアログ
    /// </summary>
    public partial class NewProject
    {
        /// <summary>
        /// 画像格納パス
        /// </summary>
        private static string imagePath = "pack://application:,,,/TorvaTro;component/Images/";

        /// <summary>
        /// 横幅最小値
        /// </summary>
        private static double WIDTH_MIN = 1d;

        /// <summary>
        /// 横幅最大値
        /// </summary>
        private static double WIDTH_MAX = 2500d;

        /// <summary>
        /// 縦幅最小値
        /// </summary>
        private static double HEIGHT_MIN = 1d;

        /// <summary>
        /// 縦幅最大値
        /// </summary>
        private static double HEIGHT_MAX = 10000d;

        /// <summary>
        /// カスタム定義ID: the custom area's PropertyId, the id NewProjectViewModel treats as
        /// custom (its NameID, 199, only names it).
        /// </summary>
        private const int CUSTOM_ID = (int)DesignAreaEnum.Custom;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NewProject()
        {
            InitializeComponent();

            MasterDesignViewModel model = MasterDesignViewModel.GetInstance();
            NewProjectViewModel viewmodel = new NewProjectViewModel(
                new DesignAreaProperty() { PropertyId = model.DesignAreaPropertyID, Size = model.SheetSize});

            //単位設定
            viewmodel.IsInchUnit = DataPool.DataPool.Instance.Preference.IsUnitInch;
            newprj_tblock_width_unit.Text = newprj_tblock_height_unit.Text = viewmodel.IsInchUnit ? "in" : "mm";
                           
            this.DataContext = viewmodel;

            newprj_combo_size.SelectedIndex = SelectedIndex(model.DesignAreaPropertyID);
            //モーダル時に親ウィンドウを使用不可にする
            ActivateDialogState.SetActivityWindow(this);
        }

        /// <summary>
        /// The index of the design area with this id; First throws if no stored design area
        /// matches it.
        /// </summary>
        private int SelectedIndex(int id)
        {
            List<DesignAreaProperty> properties = DataPool.DataPool.Instance.Preference.DesignAreas;
            var query = properties.Where(x => x.PropertyId == id);

            return properties.IndexOf(query.First());
        }

        /// <summary>
        /// デザイン領域サイズが変更された時に呼び出されるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newprj_combo_size_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cbbox = sender as ComboBox;
            // SelectionChanged can fire while the combo box is still empty during initialisation,
            // so that case is ignored.
            if (cbbox == null || cbbox.Items.Count == 0) return;
            
            DesignAreaProperty selected = newprj_combo_size.SelectedItem as DesignAreaProperty;
            if (selected == null) return;

            (this.DataContext as NewProjectViewModel).Selected = selected;

            // On the first selection nothing is removed, so oldID falls back to 0, which never
            // equals CUSTOM_ID.
            int oldID = (e.RemovedItems.Count > 0)? (e.RemovedItems[0] as DesignAreaProperty).PropertyId : 0;
            int newID = (e.AddedItems[0] as DesignAreaProperty).PropertyId;
            SetButtonImage(oldID, newID);
        }

        /// <summary>
        /// テンプレート挿入処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newprj_bt_template_Click(object sender, RoutedEventArgs e)
        {
            // 実装しない
        }

        /// <summary>
        /// OK処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newprj_bt_ok_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckInputValue()) return;

            (this.DataContext as NewProjectViewModel).ApplyDesignArea();
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newprj_bt_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 画面アンロード時に親画面を使用可にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            ActivateDialogState.ClearActivityWindow();
        }

        /// <summary>
        /// ボタン画像を設定する
        /// </summary>
        /// <param name="oldID"></param>
        /// <param name="newID"></param>
        private void SetButtonImage(int oldID, int newID)
        {
            // The images change only when the selection moves into or out of the custom entry (ID
            // 99). For example, going from 1 to 2 keeps the current images, and going from 1 to
            // 99 switches to the greyed "_ignore" images.
            if ((oldID != CUSTOM_ID && newID != CUSTOM_ID) ||
                (oldID == CUSTOM_ID && newID == CUSTOM_ID))
            {
                return;
            }

            string vertical, horizontal;
            vertical = horizontal = imagePath;
            if (newID != CUSTOM_ID)
            {
                vertical += "vertical.png";
                horizontal += "horizontal.png";
            }
            else
            {
                vertical += "vertical_ignore.png";
                horizontal += "horizontal_ignore.png";
            }
            this.newprj_rb_horizontal.ImageFilePath = ImageUtility.CreateBitmapImage(horizontal);
            this.newprj_rb_vertical.ImageFilePath = ImageUtility.CreateBitmapImage(vertical);
        }

        /// <summary>
        /// 入力値チェック処理
        /// </summary>
        /// <returns></returns>
        private bool CheckInputValue()
        {
            // 横幅
            double val = 0d;
            // The limits are passed together with the inch flag, so their unit meaning depends on
            // EstimateTextBoxInput. Width is 1 to 2500, height is 1 to 10000.
            bool bInch = DataPool.DataPool.Instance.Preference.IsUnitInch;
            if (!TextInputEstimateUtility.EstimateTextBoxInput(
                this.newprj_tbox_width, WIDTH_MIN, WIDTH_MAX, bInch, this, out val))
            {
                // When validation fails but returns a number, it is written back to the view
                // model, so the box shows the corrected value before getting focus again.
                if (!double.IsNaN(val))
                {
                    (this.DataContext as NewProjectViewModel).Width = val.ToString();
                }

                InputValueUtility.TextBoxFoucus(this.newprj_tbox_width);
                return false;
            }

            // 縦幅
            val = 0d;
            // Height is checked only after width passes, so at most one box is flagged and focused
            // per click.
            if (!TextInputEstimateUtility.EstimateTextBoxInput(
                this.newprj_tbox_height, HEIGHT_MIN, HEIGHT_MAX, bInch, this, out val))
            {
                if (!double.IsNaN(val))
                {
                    (this.DataContext as NewProjectViewModel).Height = val.ToString();
                }

                InputValueUtility.TextBoxFoucus(this.newprj_tbox_height);
                return false;
            }
 
            return true;
        }
    }
}
