/*
 * Extends an editable combo box with two text notifications: TextEditing reports every change in
 * its inner text box as it is typed, and TextEdited reports the committed text when the user
 * presses Return or focus moves to another element. The inner box can only be found once the
 * template has been applied, so the handlers are attached on Loaded. If the template lacks that
 * part, neither event is raised.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalvaVan.GraphicDesignContextBar.CustomComboBox
{
    public partial class CustomEditComboBox : ComboBox
    {
        public event CustomEventHandler TextEdited;
        public event CustomEventHandler TextEditing;
        public delegate void CustomEventHandler( string text );

        public CustomEditComboBox()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler( CustomEditComboBox_Loaded );
        }
        private void CustomEditComboBox_Loaded( object sender, RoutedEventArgs e )
        {
            TextBox tb = this.Template.FindName( "PART_EditableTextBox", this ) as TextBox;
            if( tb != null )
            {
                tb.KeyDown += new KeyEventHandler( tb_KeyDown );
                tb.LostKeyboardFocus += new KeyboardFocusChangedEventHandler( tb_LostKeyboardFocus );
                tb.TextChanged += new TextChangedEventHandler( tb_TextChanged );
            }
        }
        private void tb_TextChanged( object sender, TextChangedEventArgs e )
        {
            TextBox box = e.Source as TextBox;
            if( box != null && TextEditing != null )
            {
                this.TextEditing( box.Text );
            }
        }
        private void tb_LostKeyboardFocus( object sender, KeyboardFocusChangedEventArgs e )
        {
            // When focus leaves for no element at all, nothing is reported.
            if( e.NewFocus != null )
            {
                this.RaiseTextEditedEvent();
            }
        }
        private void tb_KeyDown( object sender, KeyEventArgs e )
        {
            if( e.Key == Key.Return )
            {
                this.RaiseTextEditedEvent();
            }
        }
        private void RaiseTextEditedEvent()
        {
            string text = this.Text;
            // Empty or null text is never reported, so committing a cleared box raises nothing.
            if( !( string.IsNullOrEmpty( text ) ) && this.TextEdited != null )
            {
                this.TextEdited( text );
            }
        }
    }
}
