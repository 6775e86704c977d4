/*
 * A folder tile that, on each render, stores itself on its bound BrowserItemInfo and sends edited
 * names to that item and the browse page view model, after saving the folder properties as an undo
 * point.
 */
using GalvaVan.Collections;
using GalvaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalvaVan.ControlLibrary
{
    public partial class FolderShape : UserControl
    {
        public FolderShape()
        {
            InitializeComponent();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            BrowserItemInfo browseItem = this.DataContext as BrowserItemInfo;

            // Each render sets this control as the bound item's shape, so the item can reach the
            // tile showing it.
            browseItem.ItemShape = this;
        }

        private void tb_name_TextChanged(object sender, TextChangedEventArgs e)
        {
            BrowserItemInfo browserItem = this.DataContext as BrowserItemInfo;
            // An empty box is skipped, so the item keeps its last non-empty name while the text is
            // cleared.
            if (tb_name.Text == "")
            {
                return;
            }                

            // Text equal to the current name makes no update.
            if (tb_name.Text != browserItem.Name)
            {             
                browserItem.Name = tb_name.Text;
                BrowsePageViewModel browsePageViewModel = MainWindowViewModel.GetInstance().BrowsePageViewModel;
                browsePageViewModel.ModifyItemName(browserItem);
            }
        }

        /// <summary>
        /// Editing the name begins here, so the folders as they were become an undo point, as a
        /// project tile does with the projects.
        /// </summary>
        private void tb_name_GotFocus(object sender, RoutedEventArgs e)
        {
            MainWindowViewModel.GetInstance().BrowsePageViewModel.TransitionUndoRedoList(
                DataPool.DataPool.Instance.ProjectFolderProperties.CopyProperties());
        }
    }
}
