/*
 * Context bar for a StarGraphic element. InitializedContextBar rejects any other element, builds a
 * StarContextBarViewModel on it and fills the line-width, line-type and spokes boxes from its
 * EdgeWidth, EdgeLineType and ConvexVertexCount attributes. The spoke handlers read that view
 * model back from DataContext, so it has to be set before they run. A typed spoke count is checked
 * against VERTEX_MIN and VERTEX_MAX, while a picked one is taken as is. Both are handed to
 * SetStarVertex as text, and focus then moves back to the bar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.ViewModel.GraphicContextBarViewModels;

namespace GalvaVan.GraphicDesignContextBar
{
    public partial class StarContextBar : GraphicContextBar
    {
        public StarContextBar()
        {
            this.InitializeComponent();

            this.cb_linewidth.TextEdited += new CustomComboBox.CustomEditComboBox.CustomEventHandler(cb_LineWidth_TextEdited);
            this.cb_spokes.TextEdited += new CustomComboBox.CustomEditComboBox.CustomEventHandler(cb_Spokes_TextEdited);
        }

        public override void InitializedContextBar(XElement x)
        {
            // On a wrong element the list of selected context bars is cleared and DataContext is
            // left unset.
            if (x.Name.LocalName != "StarGraphic")
            {
                MessageBox.Show("StarContextBar::InitializedContextBar() Error!");
                MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
                return; 
            }

            var context = new StarContextBarViewModel(x);
            this.DataContext = context;

            // Line Width
            double lineWidth = double.Parse(x.Attribute("EdgeWidth").Value);
            // The box shows the width with a unit, so an EdgeWidth of 1 selects "1 pt", while the
            // item list gets the bare "1".
            string lineWidthString = lineWidth.ToString() + " pt";
            this.cb_linewidth.SelectedValue = lineWidthString;
            context.InsertLineThickItem(lineWidth.ToString());
            this.cb_linewidth.DataContext = context._lineThickItems;

            // Line Type
            string lineType = x.Attribute("EdgeLineType").Value;
            this.cb_linetype.SelectedIndex = context.GetLineTypeIndex(lineType);

            int cornerCount = int.Parse(x.Attribute("ConvexVertexCount").Value);
            this.cb_spokes.DataContext = context._vertexItems;
            // The current count is passed to InsertIntItem on the bound item list before it is
            // selected, for example 5 for a newly drawn star.
            context.InsertIntItem(context._vertexItems, cornerCount);
            this.cb_spokes.SelectedValue = cornerCount;

            this.FocusVisualStyle = null;
        }

        private static int VERTEX_MIN = 4;
        private static int VERTEX_MAX = 40;

        private void cb_LineWidth_TextEdited(string text)
        {
            LineWidth_TextEdited(this.cb_linewidth, text);            
        }
        
        private void cb_Spokes_TextEdited(string text)
        {
            // Set Manual Input Text
            double input = 0.0;
            // On a false result, an input above -1 replaces the typed text and is then applied,
            // while -1 or less restores the current count from the view model and applies nothing.
            // On a true result the typed text is applied unchanged.
            if (TextInputEstimateUtility.EstimateEditablaComboBoxVertexInput(text, VERTEX_MIN, VERTEX_MAX, out input) == false)
            {
                // Update Manual Input Text Value
                if (input > -1)
                {
                    this.cb_spokes.editableCB.Text = input.ToString();
                }
                else
                {
                    var starContext = this.DataContext as StarContextBarViewModel;
                    this.cb_spokes.editableCB.Text = starContext.GetStarVertex();
                    return;
                }
            }
            var context = this.DataContext as StarContextBarViewModel;
            context.SetStarVertex(this.cb_spokes.editableCB.Text);

            // マニュアル入力後にフォーカスを削除する。
            Keyboard.Focus(this);
        }

        // コンボボックスの値が変更された時
        private void cb_Spokes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Update Item 
            var value = (sender as CustomComboBox.CustomEditComboBox).SelectedItem;
        }

        // コンボボックスのドロップダウンが閉じられた時
        private void cb_Spokes_DropDownClosed(object sender, EventArgs e)
        {
            // Update Selected Item 
            if (sender is CustomComboBox.CustomEditComboBox == false)
            {
                return;
            }
            var targetComboBox = (sender as CustomComboBox.CustomEditComboBox);
            // A closed dropdown with no selected item changes nothing.
            if (targetComboBox.SelectedItem == null)
            {
                return;
            }

            string text = targetComboBox.SelectedItem.ToString();
            var context = this.DataContext as StarContextBarViewModel;
            context.SetStarVertex(text);

            // マニュアル入力後にフォーカスを削除する。
            Keyboard.Focus(this);
        }
    }
}
