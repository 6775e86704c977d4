using System;
using System.Windows.Input;
using DataPool.Project;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.ProjectCommands
{
    /// <summary>
    /// Creates a new project in the current folder after the new-project dialog is accepted.
    /// </summary>
    public class ProjectNewCommand : ExecutorCommand
    {
        public ProjectNewCommand()
            : base(ApplicationCommands.New)
        {
        }

        /// <summary>
        /// Shows the new-project dialog and returns true when it was accepted; the main window
        /// assigns it. An accepted dialog has left the chosen design area and project name in
        /// MasterDesignViewModel.
        /// </summary>
        public static Func<bool> ShowNewProjectDialog
        {
            get;
            set;
        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                e.CanExecute = false;
            }
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            BrowsePageViewModel browsePageViewModel = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            if (browsePageViewModel == null)
            {
                return;
            }

            // Nothing is created when the dialog is cancelled.
            if (ShowNewProjectDialog == null || !ShowNewProjectDialog())
            {
                return;
            }

            ProjectFolderProperty currentFolder = Queries.Folder.Find(browsePageViewModel.CurrentFolder.PropertyId);
            if (currentFolder == null)
            {
                return;
            }

            // Creating a project adds records to many tables, so the full snapshot used by paste
            // is taken.
            ProjectPasteCommand.TransitionUndoRedoList();

            ProjectProperty project = Queries.Project.Create();
            if (project == null)
            {
                return;
            }

            MasterDesignViewModel masterDesignViewModel = MasterDesignViewModel.GetInstance();
            project.Name = masterDesignViewModel.ProjectName;
            Queries.Design.SendDesignArea(project.Design, masterDesignViewModel.DesignAreaPropertyID, masterDesignViewModel.SheetSize);
            currentFolder.Projects.Add(project.PropertyId);

            browsePageViewModel.UpdateBrowser();
        }
    }
}
