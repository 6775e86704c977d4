using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.GraphicDesignContextBar.CustomComboBox
{
    /// <summary>
    /// LineTypeComboBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LineTypeComboBox : ComboBox
    {
        public LineTypeComboBox ( )
        {
            // InitializeComponent loads the four line style items declared in the XAML; without it
            // the list is empty.
            InitializeComponent ( );
        }
    }
}
