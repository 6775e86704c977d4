/*
 * Handles the close button of a design tab. It saves the page's project and, if saving succeeds,
 * closes the tab, refreshes the browser and saves the data pool. The design that was current
 * before the close then has SendShapesDocument called on its page again, whether or not that was
 * the closed page.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalvaVan.ViewModel;
using DataPool;
using System.Windows;
using GalvaVan.Utilities;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectXButtonCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            DesignPageViewModel targetDesignPage = parameter as DesignPageViewModel;
            // Captured before saving and closing, so the page showing this design can be found
            // afterwards.
            int preMasterID = MasterDesignDataModel.GetInstance().DesignID;
            if (targetDesignPage == null) { return; }
            targetDesignPage.SendShapesDocument();
            if (ProjectCloseUtility.SaveProject(targetDesignPage))
            {
                MainWindowViewModel.GetInstance().DeleteTabPage(targetDesignPage);
                MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();
                DataPool.DataPool.Instance.SaveDataPool();
            }
            var triggerPages = MainWindowViewModel.GetInstance().TabPageViewModels.Where(x => x is DesignPageViewModel && (x as DesignPageViewModel).DesignID == preMasterID);
            if (triggerPages == null || triggerPages.Count() == 0) { return; }
            (triggerPages.First() as DesignPageViewModel).SendShapesDocument();
        }
    }
}
