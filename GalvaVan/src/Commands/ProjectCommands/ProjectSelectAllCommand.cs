/*
 * Selects every item in the browse page's list view for ApplicationCommands.SelectAll. It is
 * enabled only when a browse page exists and reports browser items.
 */
using System.Windows.Input;
using GalvaVan.ViewModel;
using System.Windows.Controls;
using GalvaVan.Utilities;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectSelectAllCommand : ExecutorCommand
    {
        public ProjectSelectAllCommand()
            : base(ApplicationCommands.SelectAll)
        {

        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistBrowserItems();

            // The Select All menu item follows the result. When no browse page exists, the method
            // returns before this line and the menu item keeps its state.
            MenuItemUtility.EnableMenuItemSelectAll(e.CanExecute);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ListView listView = MainWindowViewModel.GetInstance().BrowsePageViewModel.BrowserListView;
            if (listView == null) return;
            // Clears the selection, then adds each item of the list view. A null list view leaves
            // the selection untouched.
            listView.SelectedItems.Clear();

            foreach (object item in listView.Items)
            {
                listView.SelectedItems.Add(item);
            }
        }
    }
}
