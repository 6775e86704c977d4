using GalvaVan.Queries;
using GalvaVan.ViewModel;
using System;
using System.Linq;
using System.Windows;

namespace GalvaVan.Utilities
{
    public class ProjectCloseUtility
    {
        private static string QUESTION = "QuestionMessage";
        private static string SAVE = "QuestionSave";
        /// <summary>
        /// Returns false only when the user cancels; "No" keeps the edits unsaved but still returns
        /// true so closing can go on.
        /// </summary>
        public static bool SaveProject(DesignPageViewModel designVM)
        {
            if (designVM.IsEdited)
            {
                var message = " ( " + designVM.Title + " ) " + ShowMessageUtility.GetMessageString(QUESTION, SAVE);
                MessageBoxResult result = ShowMessageUtility.ShowQuestionMessage(message, "", null);
                if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
                if (result == MessageBoxResult.Yes)
                {
                    designVM.ReplaceDataPool();
                    // RefixDate is set only when a project is found for this design.
                    var project = Project.FindFromDesign(designVM.DesignID);
                    if (project != null)
                    {
                        Project.FindFromDesign(designVM.DesignID).RefixDate = DateTime.Now;
                    }

                    // The thumbnail is built from the master design sheet, not from designVM, so
                    // it reflects whichever design is current in the master; the sheet has this
                    // design's own size (the master view model keeps the shown tab's).
                    ThumbnailImageUtility.CreateThumbnail("TorvaTroThumbs.dat",
                        ThumbnailImageUtility.CreateDesignSheetFromMaster(),
                        DataPool.DataPool.Instance.DesignProperties.FindProperty(designVM.DesignID).DesignAreaSize,
                        MasterDesignDataModel.GetInstance().DesignID);
                    // The saved page stays open when a later tab cancels the closing, so it is read
                    // back with the data pool ids saving gave its new layers, groups and graphics.
                    designVM.RefineObjectManageViewModel();
                }
            }
            return true;
        }
        public static bool SaveCloseProjects(bool isDeleteTabPage)
        {
            // Stops at the first tab the user cancels, so earlier tabs are already saved or
            // closed.
            var projects = MainWindowViewModel.GetInstance().TabPageViewModels.Where(x => x is DesignPageViewModel);
            if (projects == null || projects.Count() < 1)
            {
                return true;
            }

            // ToList snapshots the tabs because DeleteTabPage removes them from the collection
            // while the loop runs.
            foreach (var project in projects.ToList())
            {
                (project as DesignPageViewModel).SendShapesDocument();
                if (!SaveCloseProjectProc(project as DesignPageViewModel, isDeleteTabPage))
                {
                    return false;
                }
            }
            return true;
        }
        private static bool SaveCloseProjectProc(DesignPageViewModel designVM, bool isDeleteTabPage)
        {
            if (!SaveProject(designVM))
            {
                // Refreshes the browser after a cancel so it shows any changes already made to
                // earlier tabs.
                MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();
                return false;
            }
            if (isDeleteTabPage)
            {
                MainWindowViewModel.GetInstance().DeleteTabPage(designVM);
            }
            else
            {
                designVM.IsEdited = false;
            }

            return true;
        }

        /// <summary>
        /// True when at least one design tab has unsaved edits.
        /// </summary>
        public static bool IsSaveAllOK()
        {
            var projects = MainWindowViewModel.GetInstance().TabPageViewModels.Where(x => x is DesignPageViewModel
                && (x as DesignPageViewModel).IsEdited);
            if (projects == null || projects.Count() == 0)
            {
                return false;
            }
            return true;
        }
    }
}
