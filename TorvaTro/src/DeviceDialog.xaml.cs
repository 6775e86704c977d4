/*
 * Window whose code only loads its XAML-defined layout through InitializeComponent and adds no
 * behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvaTro
{
    /// <summary>
    /// DeviceDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class DeviceDialog : Window
    { 
        public DeviceDialog()
        {
            InitializeComponent();
        }
    }
}
