/*
 * Serves as the base for the graphic context bars, handling line width and line type boxes,
 * mirroring, conversion to a curve, and the actions stored under OffsetShape, ObjectProperty and
 * MoveObject in GraphicPropertyDictionary. Handlers work through the ObjectContextBarViewModel
 * that a subclass puts into DataContext in InitializedContextBar. After a line change the keyboard
 * focus moves to the bar itself.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel.GraphicContextBarViewModels;
using GalvaVan.GraphicDesignContextBar.CustomComboBox;
using System.Xml.Linq;
using GalvaVan.Dictionary;
using GalvaVan.ViewModel;

namespace GalvaVan.GraphicDesignContextBar
{
    /// <summary>
    /// 図形用コンテキストバーの基底クラス
    /// </summary>
    public class GraphicContextBar : UserControl
    {
        /// <summary>
        /// Unit appended to widths written back into the editable box, e.g. 2.5 becomes "2.5 pt".
        /// </summary>
        private static string POINT_UNIT = " pt";

        public GraphicContextBar()
        {
        }

        /// <summary>
        /// The base does nothing; subclasses override it to build their view model from the
        /// element.
        /// </summary>
        public virtual void InitializedContextBar(XElement x)
        {

        }
        public void LineWidth_TextEdited(CustomEditComboBox cb, string text)
        {
            // Text that already matches an item in the width list is ignored.
            var _text = text;
            var vm = DataContext as ObjectContextBarViewModel;

            if (vm._lineThickItems.Contains(text))
            {
                return;
            }
            double num = 0;

            // Text outside 0.1 to 100 fails the check. A returned num above -1 is used in place of
            // the typed text and written back with the unit; otherwise the box reverts to the
            // current thickness and nothing is applied.
            if (TextInputEstimateUtility.EstimateEditablaComboBoxPointInput(text, 0.1, 100, out num) == false)
            {
                if (num > -1)
                {
                    cb.editableCB.Text = num + POINT_UNIT;
                    _text = num.ToString();
                }
                else
                {
                    cb.editableCB.Text = vm.GetLineThickness() + POINT_UNIT;
                    return;
                }
            }

            // The value is inserted into the item list and selected before it is applied to the
            // view model.
            SetLineThickToComboBox(cb.editableCB, vm, _text);
            SetLineThick(DataContext as ObjectContextBarViewModel, _text);

            ////LineWidth変更時、FocusがTextBoxに行かないようにする
            Keyboard.Focus(this);
        }

        protected void cb_Linewidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //アイテムを選択するだけじゃ値は変わらない
            var cb = (sender as CustomEditComboBox);
            var select = cb.SelectedItem;
        }

        /// <summary>
        /// LineWidth のコンボボックスの値を変更した際に呼ばれるメソッド
        /// </summary>
        protected void cb_Linewidth_DropDownClosed(object sender, EventArgs e)
        {
            // Closing without a selection, or from a sender that is not a CustomEditComboBox,
            // leaves the width unchanged.
            if (!(sender is CustomEditComboBox) || (sender as CustomEditComboBox).SelectedItem == null)
            {
                return;
            }
            var text = (sender as CustomEditComboBox).SelectedItem.ToString();
            SetLineThick(DataContext as ObjectContextBarViewModel, text);

            //LineWidth変更時、FocusがTextBoxに行かないようにする
            Keyboard.Focus(this);
        }

        public void SetLineThick(ObjectContextBarViewModel vm, string text)
        {
            // Null or empty text is ignored; other text is handed to the view model in
            // DataContext.
            if (string.IsNullOrEmpty(text) == false)
            {
                (DataContext as ObjectContextBarViewModel).SetLineThickness(text);
            }
        }

        public void SetLineThickToComboBox(CustomEditComboBox cb, ObjectContextBarViewModel vm, string text)
        {
            // InsertLineThickItem returns the entry that becomes the box's SelectedValue.
            var defaultValue = vm.InsertLineThickItem(text);
            cb.SelectedValue = defaultValue;
        }

        /// <summary>
        /// LineType のコンボボックスの値を変更した際に呼ばれるメソッド
        /// </summary>
        protected void cb_Linetype_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a choice made by the user is applied: the index the bar sets while it is
            // initialised would otherwise record an undo step on every selection.
            var cb = sender as LineTypeComboBox;
            if (cb != null && (cb.IsDropDownOpen || cb.IsKeyboardFocusWithin))
            {
                SetLineType(cb, DataContext as ObjectContextBarViewModel);
            }
        }

        protected void cb_Linetype_DropDownClosed(object sender, EventArgs e)
        {
            ////LineType変更時、FocusがTextBoxに行かないようにする
            Keyboard.Focus(this);
        }

        /// <summary>
        /// コンボボックスのLineTypeをVMに反映する
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="vm"></param>
        public void SetLineType(LineTypeComboBox cb, ObjectContextBarViewModel vm)
        {
            // The index is passed unchanged; the view model maps it to a line type.
            int index = cb.SelectedIndex;

            (DataContext as ObjectContextBarViewModel).SetLineType(index);
        }

        public virtual void btn_MirrorHorizontal_Click(object sender, RoutedEventArgs e)
        {
            // The undo/redo list is settled before the view model is checked, so this happens even
            // when the bar has none.
            GalvaVan.ViewModel.MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();

            var vm = (DataContext as ObjectContextBarViewModel);
            if (vm == null)
            {
                return;
            }

            // A Group is mirrored as a whole through its own method; any other element through
            // SetHorizontalMirror.
            if (vm.XElem.Name.LocalName == "Group")
            {
                vm.SetGroupHorizontalMirror(vm.XElem);
            }
            else
            {
                vm.SetHorizontalMirror();
            }
        }

        public virtual void btn_MirrorVertical_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the horizontal mirror, applied vertically.
            GalvaVan.ViewModel.MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();

            var vm = (DataContext as ObjectContextBarViewModel);
            if (vm == null)
            {
                return;
            }
            if (vm.XElem.Name.LocalName == "Group")
            {
                vm.SetGroupVerticalMirror(vm.XElem);
            }
            else
            {
                vm.SetVerticalMirror();
            }
        }

        /// <summary>
        ///   曲線に変更する
        /// </summary>
        public void bt_objedit_convert_polyline_Click(object sender, RoutedEventArgs e)
        {
            // The previous document is captured before the conversion, then the undo list is
            // advanced and GroupDocument change is announced, so the order of these calls matters.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            (DataContext as ObjectContextBarViewModel).ConvertToCurve();
            GalvaVan.ViewModel.MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            GalvaVan.ViewModel.MasterDesignDataModel.GetInstance().SendPropertyChanged(new string[] { "GroupDocument" });

        }

        /// <summary>
        ///   オフセット処理を呼び出す
        /// </summary>
        public void bt_objedit_offset_Click(object sender, RoutedEventArgs e)
        {
            // Offset, transform and move each invoke the action stored under their key in
            // GraphicPropertyDictionary.
            GraphicPropertyDictionary.Instance["OffsetShape"].Invoke();
        }

        /// <summary>
        ///   オブジェクトの状態の変形
        /// </summary>
        public void btn_Transform_Click(object sender, RoutedEventArgs e)
        {
            GraphicPropertyDictionary.Instance["ObjectProperty"].Invoke();
        }

        /// <summary>
        ///   オブジェクトの移動処理
        /// </summary>
        public void btn_MoveObject_Click(object sender, RoutedEventArgs e)
        {
            GraphicPropertyDictionary.Instance["MoveObject"].Invoke();
        }
    }
}
