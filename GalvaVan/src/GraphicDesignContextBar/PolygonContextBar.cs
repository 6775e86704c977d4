/*
 * Context bar for a polygon graphic that fills its combo boxes from the graphic's XML element and
 * sends vertex-count edits back through a PolygonContextBarViewModel. The constructor wires the
 * text-edit events, while InitializedContextBar sets the view model as DataContext; the vertex
 * handlers cast DataContext to that view model, so they depend on initialization having run. Typed
 * vertex counts are checked against the bounds below, whereas a drop-down pick goes to the view
 * model unchecked.
 */
#pragma warning disable 1591

namespace GalvaVan.GraphicDesignContextBar {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// PolygonContextBar
    /// </summary>
    public partial class PolygonContextBar : GalvaVan.GraphicDesignContextBar.GraphicContextBar {

        public PolygonContextBar() {
            InitializeComponent();
            this.cb_linewidth.TextEdited += new GalvaVan.GraphicDesignContextBar.CustomComboBox.CustomEditComboBox.CustomEventHandler(this.cb_LineWidth_TextEdited);
            this.cb_corners.TextEdited += new GalvaVan.GraphicDesignContextBar.CustomComboBox.CustomEditComboBox.CustomEventHandler(this.cb_Corners_TextEdited);
        }

        public override void InitializedContextBar(System.Xml.Linq.XElement x)
        {
            // Any element other than PolygonGraphic shows an error, clears the selected context
            // bars and leaves DataContext unchanged.
            if (x.Name.LocalName != "PolygonGraphic")
            {
                System.Windows.MessageBox.Show("PolygonContextBar::InitializedContextBar() Error!");
                ViewModel.MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
                return;
            }
            ViewModel.GraphicContextBarViewModels.PolygonContextBarViewModel vm =
                new ViewModel.GraphicContextBarViewModels.PolygonContextBarViewModel(x);

            this.DataContext = vm;

            // Initialize polygon thickness.
            double thickness = Double.Parse(x.Attribute("EdgeWidth").Value);
            // The combo box values carry a " pt" suffix, so an EdgeWidth of 1.5 selects "1.5 pt".
            string thickness_item = thickness.ToString() + " pt";
            this.cb_linewidth.SelectedValue = thickness_item;
            vm.InsertLineThickItem(thickness.ToString());
            cb_linewidth.DataContext = vm._lineThickItems;

            // Initialize polygon line type.
            string LineType = x.Attribute("EdgeLineType").Value;
            this.cb_linetype.SelectedIndex = vm.GetLineTypeIndex(LineType);

            // Initialize polygon vertex count.
            int count = int.Parse(x.Attribute("VertexCount").Value);
            cb_corners.DataContext = vm._cornerItems;
            vm.InsertIntItem(vm._cornerItems ,count);
            cb_corners.SelectedValue = count;

        }

        /// <summary>
        /// Vertex-count bounds passed to the input estimate when a count is typed.
        /// </summary>
        private int VERTEX_MIN = 3;
        private int VERTEX_MAX = 20;

        private void cb_LineWidth_TextEdited(String text)
        {
            // Line-width text goes to LineWidth_TextEdited together with this bar's combo box.
            LineWidth_TextEdited(this.cb_linewidth, text);
        }

        private void cb_Corners_TextEdited(String text)
        {

            double result;
            if (!Utilities.TextInputEstimateUtility.EstimateEditablaComboBoxVertexInput(text, this.VERTEX_MIN,
                this.VERTEX_MAX, out result))
            {
                // On failed validation, a result above -1 becomes the corrected text and is still
                // applied; otherwise the text reverts to the view model's current count and
                // nothing is set.
                if (result > -1)
                    this.cb_corners.editableCB.Text = result.ToString();
                else
                {
                    this.cb_corners.editableCB.Text = (this.DataContext as ViewModel.GraphicContextBarViewModels.PolygonContextBarViewModel).GetPolygonVertex();
                    return;
                }
            }

            (this.DataContext as ViewModel.GraphicContextBarViewModels.PolygonContextBarViewModel).SetPolygonVertex(this.cb_corners.editableCB.Text);

            // Focus returns to the bar once the new count is applied.
            System.Windows.Input.Keyboard.Focus(this);
        }

        private void cb_Corners_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = (sender as CustomComboBox.CustomEditComboBox).SelectedItem;
        }

        private void cb_Corners_DropDownClosed(object sender, EventArgs e)
        {
            // Closing the drop-down with no selection leaves the vertex count unchanged.
            if (!(sender is CustomComboBox.CustomEditComboBox) || (sender as CustomComboBox.CustomEditComboBox).SelectedItem == null) return;

            String str = (sender as CustomComboBox.CustomEditComboBox).SelectedItem.ToString();

            (this.DataContext as ViewModel.GraphicContextBarViewModels.PolygonContextBarViewModel).SetPolygonVertex(str);

            System.Windows.Input.Keyboard.Focus(this);
        }
    }
}

#pragma warning restore 1591
