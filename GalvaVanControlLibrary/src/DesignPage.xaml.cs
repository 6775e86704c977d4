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

            // The bar list is one shared collection, refilled whenever the selection changes. A bar
            // can stand in one place only, so only the page on screen shows the list (a page left
            // by a tab change lives on until collected).
            this.Loaded += (sender, e) => this.ic_contextbar.ItemsSource = MasterDesignViewModel.GetInstance().SelectedGraphicContextBar;
            this.Unloaded += (sender, e) => this.ic_contextbar.ItemsSource = null;
        }
    }
}
