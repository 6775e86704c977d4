using System.Windows.Controls;
using GalvaVan.ViewModel;

namespace GalvaVan.ControlLibrary
{
    /// <summary>
    /// Content of a design tab, with a DesignPageViewModel as DataContext: the context bar of the
    /// current selection, the drawing view and the object manager of the design.
    /// </summary>
    public partial class DesignPage : UserControl
    {
        public DesignPage()
        {
            InitializeComponent();

            // The bar list is one shared collection, refilled whenever the selection changes.
            this.ic_contextbar.ItemsSource = MasterDesignViewModel.GetInstance().SelectedGraphicContextBar;
        }
    }
}
