/*
 * Window that loads its XAML layout and, when bt_output_Click runs, closes with a true dialog
 * result.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvaTro
{
    /// <summary>
    /// Output.xaml の相互作用ロジック
    /// </summary>
    public partial class Output : Window
    {
        public Output()
        {
            InitializeComponent();
        }

        private void bt_output_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog's caller then receives true.
            this.DialogResult = true;
            this.Close();
        }
    }
}
