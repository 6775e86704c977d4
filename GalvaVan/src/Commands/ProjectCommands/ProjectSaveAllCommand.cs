/*
 * Saves every open project. CanExecute asks ProjectCloseUtility.IsSaveAllOK and is re-queried
 * whenever MasterDesignDataModel raises SaveAllCommandChanged. Execute saves the data pool and
 * refreshes the browser only after SaveProjects returns true.
 */
using System;
using System.Windows.Input;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectSaveAllCommand: ICommand
    {
        public event System.EventHandler CanExecuteChanged {
			add { this.event_CanExecuteChanged += value; }
			remove { this.event_CanExecuteChanged -= value; }
		}
		private EventHandler event_CanExecuteChanged;

        public ProjectSaveAllCommand()
        {
            // Subscribing to the design model's event lets the UI re-query CanExecute when saving
            // becomes possible or impossible.
            ViewModel.MasterDesignDataModel.GetInstance().SaveAllCommandChanged += new EventHandler(ProjectSaveAllCommand_SaveAllCommandChanged);
        }

	    private void ProjectSaveAllCommand_SaveAllCommandChanged(object sender, EventArgs e)
	    {
		    if ( event_CanExecuteChanged != null )
			    event_CanExecuteChanged(this, EventArgs.Empty);
	    }

        public bool CanExecute(object parameter)
        {
            return GalvaVan.Utilities.ProjectCloseUtility.IsSaveAllOK();
        }

        public void Execute(object parameter)
        {
			// When SaveProjects returns false, neither the data pool is saved nor the browser
			// refreshed.
			if(Utilities.ProjectAllSaveUtility.SaveProjects())
			{
				DataPool.DataPool.Instance.SaveDataPool();
				ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();
			}
        }
    }
}
