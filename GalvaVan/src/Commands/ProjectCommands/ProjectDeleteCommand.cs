/*
 * Handles the Delete command in the project browser by removing the selected folders and projects.
 * OnCanExecute enables the command only when a browse page exists and has a selection, and passes
 * that state on to the delete button or the menu item. OnExecute first hands copies of every
 * property table to the browse page's undo/redo list. It then deletes each selected item, detaches
 * it from the current folder and closes its tab pages, and finally refreshes the browser.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using GalvaVan.Queries;
using DataPool.Common;
using DataPool.Project;
using DataPool;
using GalvaVan.Collections;
using GalvaVan.PrimitiveControls;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectDeleteCommand : ExecutorCommand
    {
        /// <summary>
        /// Bound to ApplicationCommands.Delete, so the standard Delete command routes here.
        /// </summary>
        public ProjectDeleteCommand()
        : base(ApplicationCommands.Delete)
        {
        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);

            // Starts as false, so a missing browse page leaves the command disabled.
            e.CanExecute = false;

            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                return;
            }

            e.CanExecute = MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistSelectedItems();

            // The enabled state is passed on according to the sender: a ButtonCore updates the
            // page's delete button, and any other sender updates the Delete menu item.
            if (sender is ButtonCore)
            {
                MainWindowViewModel.GetInstance().BrowsePageViewModel.SetDeleteEnable(e.CanExecute);
            }
            else
            {
                MenuItemUtility.EnableMenuItemDelete(e.CanExecute);
            }
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                return;
            }

            // The parent is the browse page's current folder; each deleted id is removed from this
            // folder's Folders or Projects list below.
            ProjectFolderProperty parenetFolder = Folder.Find(MainWindowViewModel.GetInstance().BrowsePageViewModel.CurrentFolder.PropertyId);
            // Every property table, from folders and projects down to each graphic kind, is copied
            // before anything is deleted, so the undo/redo list gets the state as it was before
            // this deletion.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.TransitionUndoRedoList(((TorvaTroProperties<ProjectFolderProperty>)DataPool.DataPool.Instance.ProjectFolderProperties).CopyProperties(), ((TorvaTroProperties<ProjectProperty>)DataPool.DataPool.Instance.ProjectProperties).CopyProperties(),
                ((TorvaTroProperties<DataPool.Process.ProcessProperty>)DataPool.DataPool.Instance.ProcessProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Product.Common.ProductProperty>)DataPool.DataPool.Instance.ProductProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Product.Common.ProductOutputProperty>)DataPool.DataPool.Instance.ProductOutputProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Product.Common.ProductLayoutProperty>)DataPool.DataPool.Instance.ProductLayoutProperties).CopyProperties(),((TorvaTroProperties<DataPool.Product.PrintAndCutProduct.PrintAndCutLayoutProperty>)DataPool.DataPool.Instance.PrintAndCutLayoutProperties).CopyProperties(),
                ((TorvaTroProperties<DataPool.Project.DesignProperty>)DataPool.DataPool.Instance.DesignProperties).CopyProperties(), ((TorvaTroProperties<FixedLayerProperty>)DataPool.DataPool.Instance.FixedLayerProperties).CopyProperties(), ((TorvaTroProperties<FlexibleLayerProperty>)DataPool.DataPool.Instance.FlexibleLayerProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Project.GroupProperty>)DataPool.DataPool.Instance.GroupProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Graphic.GraphicProperty>)DataPool.DataPool.Instance.GraphicProperties).CopyProperties(),
                ((TorvaTroProperties<DataPool.Graphic.VectorGraphic.VectorGraphicProperty>)DataPool.DataPool.Instance.VectorGraphicProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Graphic.VectorGraphic.RectangleGraphicProperty>)DataPool.DataPool.Instance.RectangleGraphicProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Graphic.VectorGraphic.EllipseGraphicProperty>)DataPool.DataPool.Instance.EllipseGraphicProperties).CopyProperties(),
                ((TorvaTroProperties<DataPool.Graphic.VectorGraphic.StarGraphicProperty>)DataPool.DataPool.Instance.StarGraphicProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Graphic.VectorGraphic.PolygonGraphicProperty>)DataPool.DataPool.Instance.PolygonGraphicProperties).CopyProperties(), ((TorvaTroProperties<DataPool.Graphic.VectorGraphic.TextGraphicProperty>)DataPool.DataPool.Instance.TextGraphicProperties).CopyProperties(),
                ((TorvaTroProperties<DataPool.Graphic.VectorGraphic.CurveGraphicProperty>)DataPool.DataPool.Instance.CurveGraphicProperties).CopyProperties(),((TorvaTroProperties<DataPool.Graphic.ImageGraphic.ImageGraphicProperty>)DataPool.DataPool.Instance.ImageGraphicProperties).CopyProperties());

            // FindInfo is used for each selected id to tell a folder apart from a project.
            foreach (int id in MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems)
            {
                BrowserItemInfo info = MainWindowViewModel.GetInstance().BrowsePageViewModel.BrowserItems.FindInfo(id);

                if (info.IsFolderInfo)
                {
                    ProjectFolderProperty property = Folder.Find(id);
                    // Any open tab belonging to the folder's contents is closed first, while its
                    // subfolders can still be found.
                    ProjectCommandsInnerUtility.DeleteTabPageInFolder(property);
                    // The folder is deleted only after its tabs are closed, and then its id is
                    // removed from the parent's folder list.
                    Folder.Delete(property);
                    parenetFolder.Folders.Remove(id);
                }
                else 
                {
                    // A project is deleted, removed from the parent's project list, and then its
                    // tab page is removed by id.
                    Project.Delete(id);
                    parenetFolder.Projects.Remove(id);
                    MainWindowViewModel.GetInstance().DeleteTabPage(id);
                }                
            }

            // The browser is refreshed once, after all deletions, rather than after each item.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();
        }
    }
}
