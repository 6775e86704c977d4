/*
 * Runs the browse page's Undo for ApplicationCommands.Undo. It is enabled only when a browse page
 * exists and reports undo items.
 */
using System.Windows.Input;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectUndoCommand : ExecutorCommand
    {
        public ProjectUndoCommand()
            : base(ApplicationCommands.Undo)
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

            e.CanExecute = MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistUndoItems();

            // The Undo menu item follows the result, but only when a browse page exists. Otherwise
            // the method returns early and the menu item keeps its state.
            MenuItemUtility.EnableMenuItemUndo(e.CanExecute);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            MainWindowViewModel.GetInstance().BrowsePageViewModel.Undo();
        }
    }
}
