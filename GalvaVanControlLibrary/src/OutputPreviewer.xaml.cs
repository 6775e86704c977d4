using System.Windows.Controls;

namespace GalvaVan.ControlLibrary
{
    /// <summary>
    /// Preview of the print-and-cut sheet, with a ProcessWindowViewModel as DataContext: every copy
    /// (Circulation) of the design drawn at its offset and scale on a sheet of SheetSize.
    /// </summary>
    public partial class OutputPreviewer : UserControl
    {
        public OutputPreviewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Drops the copies and the graphics generated for them, for when the preview is closed.
        /// </summary>
        public void ClearChildren()
        {
            this._circulations.ItemsSource = null;
        }
    }
}
