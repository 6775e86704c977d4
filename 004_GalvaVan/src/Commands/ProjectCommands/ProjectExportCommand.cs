using GalvaVan.ViewModel;
using System.Windows;
using System.Windows.Input;
using GalvaVan.Utilities;
using DataPool.Project;
using GalvaVan.Queries;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectExportCommand : ExecutorCommand
    {
        public ProjectExportCommand()
        {
            _name = "Export";
        }
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
            // Disabled by default so a missing page or empty selection leaves Export unavailable.
            e.CanExecute = false;

            BrowsePageViewModel bpvminstance = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            if (bpvminstance == null)
                return;
            if (bpvminstance.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
                // Export is allowed only when no selected id resolves to a folder; one folder in
                // the selection disables it.
                foreach (int resourceFolderId in bpvminstance.SelectedItems)
                {
                    ProjectFolderProperty findResourceFolder = Folder.Find(resourceFolderId);
                    if (findResourceFolder != null)
                    {
                        e.CanExecute = false;
                        break;
                    }
                }
            }
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
        }
    }
}
