/*
 * Opens the single design selected in the browse page as a tab of the main window, for
 * ApplicationCommands.Open. If a DesignPageViewModel with the same DesignID is already among the
 * tabs, that tab is brought forward. Otherwise a new tab, titled with the item's name, is added
 * and shown.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectOpenCommand : ExecutorCommand
    {
        public ProjectOpenCommand()
            : base(ApplicationCommands.Open)
        {

        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
            // The command starts disabled and is enabled only when the browse page exists and has
            // at least one selected item.
            e.CanExecute = false;
              
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
                return;

            if (MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems.Count > 0)
                e.CanExecute = true;
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            BrowsePageViewModel browsePageViewModel = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            if (browsePageViewModel == null)
                return;
            // The command is enabled for several selected items, but executing it opens nothing
            // unless exactly one is selected.
            if (browsePageViewModel.SelectedItems.Count != 1)
                return;

            var info = browsePageViewModel.BrowserItems.FindInfo(browsePageViewModel.SelectedItems[0]);

            // Unknown items and folders are ignored. Only a non-folder item is opened as a design.
            if (info == null || info.IsFolderInfo)
                return;

            browsePageViewModel.UpdateBrowser();
            MainWindowViewModel mainWindowViewModel = MainWindowViewModel.GetInstance();
            var ret = from x in mainWindowViewModel.TabPageViewModels
                      where x is DesignPageViewModel
                      && (x as DesignPageViewModel).DesignID == info.PropertyId
                      select x;

            if (ret.Count() > 0)
            {
                int index = mainWindowViewModel.TabPageViewModels.IndexOf(ret.First());
                mainWindowViewModel.OpenMainTab(index);
                return;
            }
             


            // The tab count read before AddTabPage is the index the new tab gets if AddTabPage
            // appends it, and OpenMainTab uses that index to show it.
            int addIndex = mainWindowViewModel.TabPageViewModels.Count;

            DesignPageViewModel designPageViewModel = new DesignPageViewModel( info.PropertyId );
            designPageViewModel.Title = info.Name;
            mainWindowViewModel.AddTabPage(designPageViewModel);
            mainWindowViewModel.OpenMainTab(addIndex);
        }
    }
}
