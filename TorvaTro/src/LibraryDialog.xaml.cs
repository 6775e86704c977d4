/*
 * WPF window code-behind whose constructor only builds the layout from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TorvaTro
{
    public partial class LibraryDialog : Window
    {
        public LibraryDialog()
        {
            InitializeComponent();
        }
    }
}
