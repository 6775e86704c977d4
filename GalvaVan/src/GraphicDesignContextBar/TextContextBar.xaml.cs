using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.ViewModel.GraphicContextBarViewModels;

namespace GalvaVan.GraphicDesignContextBar
{
    /// <summary>
    /// 文字用コンテキストバー
    /// The font, size, style and row alignment of the selected text, through
    /// TextContextBarViewModel; the line, mirror, curve and transform controls are the shared ones.
    /// </summary>
    public partial class TextContextBar : GraphicContextBar
    {
        public TextContextBar()
        {
            InitializeComponent();

            this.cb_linewidth.TextEdited += new CustomComboBox.CustomEditComboBox.CustomEventHandler(cb_LineWidth_TextEdited);
            this.cb_fontpoint.TextEdited += new CustomComboBox.CustomEditComboBox.CustomEventHandler(cb_FontPoint_TextEdited);
        }

        /// <summary>
        /// Sets up the bar from the selected text element and refuses any other element type.
        /// </summary>
        public override void InitializedContextBar(XElement x)
        {
            if (x.Name.LocalName != "TextGraphic")
            {
                MessageBox.Show("TextContextBar::InitializedContextBar() Error!");
                MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
                return;
            }

            // The view model styles the first selected graphic, so the text shown here is made
            // that, however it was selected (on the sheet, in the object tree, by a paste).
            SelectorUtility.Instance.StayGraphicItems(x);
            if (SelectorUtility.Instance.GraphicItems.Count > 0 && SelectorUtility.Instance.SelectedItems.FirstOrDefault() != SelectorUtility.Instance.GraphicItems[0])
            {
                SelectorUtility.Instance.SelectedItems.Clear();
                SelectorUtility.Instance.AddSelectedItem(SelectorUtility.Instance.GraphicItems[0]);
            }
            SelectorUtility.Instance.ClearGraphicItems();

            var context = new TextContextBarViewModel(x);
            this.DataContext = context;

            // Font, style and alignment
            this.cb_fontfamily.ItemsSource = context.FontFamilyItems;
            this.cb_fontfamily.SelectedItem = context.FontFamilyItem;
            this.cb_fontstyle.ItemsSource = context.FontStyleItemItems;
            this.cb_fontstyle.SelectedItem = context.FontStyleItem;
            this.cb_linealiment.SelectedIndex = (int)context.LineAliment;

            // Font Point: the stored size joins the list, so a size that is not a preset shows too.
            this.cb_fontpoint.DataContext = context.FontPointItems;
            this.cb_fontpoint.SelectedValue = context.InsertFontPointItem(context.GetFontPoint());

            // Line Width
            double lineWidth = double.Parse(x.Attribute("EdgeWidth").Value);
            this.cb_linewidth.SelectedValue = lineWidth.ToString() + " pt";
            context.InsertLineThickItem(lineWidth.ToString());
            this.cb_linewidth.DataContext = context._lineThickItems;

            // Line Type
            this.cb_linetype.SelectedIndex = context.GetLineTypeIndex(x.Attribute("EdgeLineType").Value);

            this.FocusVisualStyle = null;
        }

        /// <summary>
        /// Only a choice made by the user is applied, not the selection the bar sets while it is
        /// initialised.
        /// </summary>
        private bool IsUserChoice(ComboBox cb)
        {
            return cb.IsDropDownOpen || cb.IsKeyboardFocusWithin;
        }

        /// <summary>
        /// A text left empty was removed when its editing ended (the bar took the focus), so it has
        /// no characters to style.
        /// </summary>
        private bool HasCharacters()
        {
            return (DataContext as TextContextBarViewModel).XElem.Elements("TextCharacters").Any();
        }

        private void cb_FontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var family = this.cb_fontfamily.SelectedItem as FontFamily;
            if (!IsUserChoice(this.cb_fontfamily) || family == null || !HasCharacters())
            {
                return;
            }
            (DataContext as TextContextBarViewModel).FontFamilyItem = family;
        }

        private void cb_FontStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var style = this.cb_fontstyle.SelectedItem as FontStyleItem;
            if (!IsUserChoice(this.cb_fontstyle) || style == null || !HasCharacters())
            {
                return;
            }
            (DataContext as TextContextBarViewModel).FontStyleItem = style;
        }

        private void cb_LineAliment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsUserChoice(this.cb_linealiment) || this.cb_linealiment.SelectedIndex < 0)
            {
                return;
            }
            (DataContext as TextContextBarViewModel).LineAliment = (TextContextBarViewModel.LineAlimentEnum)this.cb_linealiment.SelectedIndex;
        }

        /// <summary>
        /// A typed size that reads as a number above zero joins the list and is applied; any other
        /// text shows the current size again.
        /// </summary>
        private void cb_FontPoint_TextEdited(string text)
        {
            var context = this.DataContext as TextContextBarViewModel;
            if (!(TextInputEstimateUtility.GetTextPointValue(text) > 0))
            {
                this.cb_fontpoint.editableCB.Text = context.GetFontPoint() + " pt";
                return;
            }
            string point = context.InsertFontPointItem(text);
            this.cb_fontpoint.SelectedValue = point;
            context.FontPoint = point;

            // マニュアル入力後にフォーカスを削除する。
            Keyboard.Focus(this);
        }

        private void cb_FontPoint_DropDownClosed(object sender, EventArgs e)
        {
            if (this.cb_fontpoint.SelectedItem == null)
            {
                return;
            }
            (this.DataContext as TextContextBarViewModel).FontPoint = this.cb_fontpoint.SelectedItem.ToString();

            Keyboard.Focus(this);
        }

        private void cb_LineWidth_TextEdited(string text)
        {
            LineWidth_TextEdited(this.cb_linewidth, text);
        }

        /// <summary>
        ///   文字の書式ダイアログ
        /// </summary>
        private void bt_text_format_Click(object sender, RoutedEventArgs e)
        {
            // The dialog previews the text's characters.
            if (!HasCharacters())
            {
                return;
            }
            GraphicPropertyDictionary.Instance[GraphicPropertyDictionary._keyTextFormat]();
        }
    }
}
