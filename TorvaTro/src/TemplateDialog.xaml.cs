/*
 * Builds a WPF dialog window from its XAML markup when constructed, with no other logic here.
 */
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Interop;

namespace TorvaTro
{
    /// <summary>
    /// Interaction logic for TemplateDialog.xaml
    /// </summary>
    public partial class TemplateDialog : Window
    {

        public TemplateDialog ()
        {
            // Creates the controls declared in XAML; named elements stay null until this call
            // runs.
            InitializeComponent ();
        }

    }

}
