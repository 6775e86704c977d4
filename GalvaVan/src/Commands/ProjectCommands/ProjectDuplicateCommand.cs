using System.Collections.Generic;
using System.Windows.Input;
using DataPool.Project;
using GalvaVan.PrimitiveControls;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.ProjectCommands
{
    /// <summary>
    /// Duplicates the selected folders and projects into the drop folder (Ctrl + drag), or into
    /// the current folder when no drop folder is set (duplicate button).
    /// </summary>
    public class ProjectDuplicateCommand : ExecutorCommand
    {
        public ProjectDuplicateCommand()
        {
            _name = "Duplicate";
        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistSelectedItems();

            // The browser's duplicate button shows its enabled or greyed image, as the delete
            // button does.
            if (sender is ButtonCore)
            {
                MainWindowViewModel.GetInstance().BrowsePageViewModel.SetDuplicateEnable(e.CanExecute);
            }
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            BrowsePageViewModel browsePageViewModel = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            if (browsePageViewModel == null)
            {
                return;
            }

            // The drop target is used once and then cleared, as the move command does.
            int targetId = browsePageViewModel.DropFolder < 0 ? browsePageViewModel.CurrentFolder.PropertyId : browsePageViewModel.DropFolder;
            browsePageViewModel.DropFolder = -1;
            if (browsePageViewModel.SelectedItems.Count <= 0)
            {
                return;
            }

            ProjectFolderProperty target = Queries.Folder.Find(targetId);
            if (target == null)
            {
                return;
            }

            // Undo snapshot and copying are the same as for copy-paste, over the selected ids.
            ProjectPasteCommand.TransitionUndoRedoList();
            ProjectPasteCommand.OnExecuteCopyPaste(target, new List<int>(browsePageViewModel.SelectedItems));
            browsePageViewModel.UpdateBrowser();
        }
    }
}
