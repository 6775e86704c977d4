/*
 * WPF window whose constructor only loads its XAML-defined layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvaTro
{
    public partial class GraphicMoveDialog : Window
    {
        public GraphicMoveDialog()
        {
            InitializeComponent();
        }
    }
}
