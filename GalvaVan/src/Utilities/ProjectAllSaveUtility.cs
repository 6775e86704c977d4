using GalvaVan.ViewModel;
using System.Linq;

namespace GalvaVan.Utilities
{
    public class ProjectAllSaveUtility
    {
        /// <summary>
        /// Saves without asking the user, and refreshes the thumbnail the same way as
        /// ProjectCloseUtility.SaveProject.
        /// </summary>
        public static bool SaveProject(DesignPageViewModel designVM)
        {
            if (designVM.IsEdited)
            {
                designVM.ReplaceDataPool();
                var project = Queries.Project.FindFromDesign(designVM.DesignID);
                if (project != null)
                {
                    Queries.Project.FindFromDesign(designVM.DesignID).RefixDate = System.DateTime.Now;
                }
                // The sheet of this design's own size: the master view model keeps the shown tab's.
                ThumbnailImageUtility.CreateThumbnail("TorvaTroThumbs.dat",
                    ThumbnailImageUtility.CreateDesignSheetFromMaster(),
                    DataPool.DataPool.Instance.DesignProperties.FindProperty(designVM.DesignID).DesignAreaSize,
                    MasterDesignDataModel.GetInstance().DesignID);
                // Saving gave the new layers, groups and graphics their data pool ids; the page is
                // read back so its document and tree carry them, as the Save command does.
                designVM.RefineObjectManageViewModel();
            }
            return true;
        }
        public static bool SaveProjects()
        {
            var projects = MainWindowViewModel.GetInstance().TabPageViewModels.Where(x => x is DesignPageViewModel);
            if (projects == null || projects.Count() < 1)
            {
                return true;
            }
            // The current master design is remembered so its object manager can be refreshed after
            // all tabs are saved.
            var preDesignID = MasterDesignDataModel.GetInstance().DesignID;
            foreach (var project in projects.ToList())
            {
                (project as DesignPageViewModel).SendShapesDocument();
                if (!SaveProjectProc(project as DesignPageViewModel))
                {
                    return false;
                }
            }

            // The master may hold a project that the browser shows but no tab has open.
            var preDesign = projects.Where(y => (y as DesignPageViewModel).DesignID == preDesignID).FirstOrDefault() as DesignPageViewModel;
            if (preDesign != null) preDesign.RefineObjectManageViewModel();
            return true;
        }
        private static bool SaveProjectProc(DesignPageViewModel designVM)
        {
            SaveProject(designVM);
            // Every tab is marked as not edited, whether it had changes or not.
            designVM.IsEdited = false;
            return true;
        }
    }
}
