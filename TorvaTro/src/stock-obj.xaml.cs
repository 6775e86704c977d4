/*
 * WPF window whose constructor only loads its markup-defined layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvaTro
{
    public partial class stock_obj : Window
    {
        public stock_obj()
        {
            InitializeComponent();
        }
	}
}
