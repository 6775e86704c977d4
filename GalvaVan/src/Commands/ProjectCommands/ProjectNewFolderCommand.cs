/*
 * Adds a new folder inside the folder the project browser shows. A snapshot of all folder
 * properties is pushed for undo, the new folder is linked both ways to the current folder and
 * given a default name, and the browser list is rebuilt. A helper walks a folder tree and closes
 * the tab of every project inside it.
 */
using System.Linq;
using DataPool.Project;
using DataPool.Common;
using GalvaVan.Common;
using GalvaVan.Queries;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Windows.Input;
using System.Windows.Controls;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectNewFolderCommand : ExecutorCommand
    {
        public ProjectNewFolderCommand()
        {
            _name = "NewFolder";
        }

        public override void OnCanExecute(object sender,CanExecuteRoutedEventArgs e)
        {
            // New Folder is always available; no selection or other state is checked.
            e.CanExecute = true;
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The snapshot is pushed before the folder is created, so undo leaves no orphan folder
            // behind; an early return below still leaves an undo entry and clears redo.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.TransitionUndoRedoList(DataPool.DataPool.Instance.ProjectFolderProperties.CopyProperties());
            ProjectFolderProperty newFolder = Folder.Create();
 
            ProjectFolderProperty currentFolder = Folder.Find(MainWindowViewModel.GetInstance().BrowsePageViewModel.CurrentFolder.PropertyId);
            if( currentFolder == null ) {
                return;
            }
            // The link is kept on both sides, in the parent's child list and in the child's
            // ParentFolder, which the browser's path building and listing read.
            currentFolder.Folders.Add(newFolder.PropertyId);
            newFolder.ParentFolder = currentFolder.PropertyId;
            // First throws if the string table has no Name entry; the raw default name goes
            // through ProofreadNewFolderName with the new folder's id before it is stored.
            newFolder.Name = ProjectFolder.ProofreadNewFolderName(newFolder.PropertyId, new StringTableHolder(
                "NewGroupDefault").Where(y => y.Key == "Name").First().Value);

            MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();
        }
       
    }

    public class ProjectCommandsInnerUtility
    {


        /// <summary>
        /// Depth first: subfolders are visited before the folder's own projects, and each project
        /// id is passed to DeleteTabPage; the folders themselves are not removed here.
        /// </summary>
        public static void DeleteTabPageInFolder(ProjectFolderProperty folder)
        {
            foreach (int id in folder.Folders)
            {
                DeleteTabPageInFolder(Folder.Find(id));
            }

            foreach (int id in folder.Projects)
            {
                MainWindowViewModel.GetInstance().DeleteTabPage(id);
            }
        }
    }
}
