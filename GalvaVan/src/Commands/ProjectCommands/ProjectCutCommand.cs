/*
 * Cuts the selected folders and projects in the project browser and is bound to the standard Cut
 * command. Executing it clears any pending copy and cut and snapshots the property tables into the
 * browser's undo list. It then records the selection in CutItems, detaches each item from the
 * current folder and closes its tabs. Availability follows the browser selection and is mirrored
 * on the Cut menu item.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DataPool;
using DataPool.Product.Common;
using DataPool.Product.PrintAndCutProduct;
using DataPool.Project;
using GalvaVan.Collections;
using GalvaVan.Dictionary;
using GalvaVan.Queries;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectCutCommand : ExecutorCommand
    {
        public ProjectCutCommand()
            : base(ApplicationCommands.Cut)
        { }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The base result is overwritten below on every path.
            base.OnCanExecute(sender, e);

            // Without a browse page the menu item is left unchanged, because the method returns
            // before EnableMenuItemCut.
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            { e.CanExecute = false; return; }

            e.CanExecute = MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistSelectedItems();
            MenuItemUtility.EnableMenuItemCut(e.CanExecute);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Looked up once; each selected item is removed from this folder's lists below.
            var currentParentFolder = Folder.Find(MainWindowViewModel.GetInstance().BrowsePageViewModel.CurrentFolder.PropertyId);

            // Copy and cut are kept exclusive: starting a cut drops any pending copy as well as an
            // earlier cut.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.CopyItems.Clear();
            MainWindowViewModel.GetInstance().BrowsePageViewModel.ClearCutItems();

            // Copies of the property tables are handed to the undo list before the removals below,
            // so the undo entry holds the state from before the cut.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.TransitionUndoRedoList
            (
                 DataPool.DataPool.Instance.ProjectFolderProperties.CopyProperties()
                 , DataPool.DataPool.Instance.ProjectProperties.CopyProperties()
                 , DataPool.DataPool.Instance.ProcessProperties.CopyProperties()
                 , DataPool.DataPool.Instance.ProductProperties.CopyProperties()
                 , DataPool.DataPool.Instance.ProductOutputProperties.CopyProperties()
                 , DataPool.DataPool.Instance.ProductLayoutProperties.CopyProperties()
                 , DataPool.DataPool.Instance.PrintAndCutLayoutProperties.CopyProperties()
                 , DataPool.DataPool.Instance.DesignProperties.CopyProperties()
                 , DataPool.DataPool.Instance.FixedLayerProperties.CopyProperties()
                 , DataPool.DataPool.Instance.FlexibleLayerProperties.CopyProperties()
                 , DataPool.DataPool.Instance.GroupProperties.CopyProperties()
                 , DataPool.DataPool.Instance.GraphicProperties.CopyProperties()
                 , DataPool.DataPool.Instance.VectorGraphicProperties.CopyProperties()
                 , DataPool.DataPool.Instance.RectangleGraphicProperties.CopyProperties()
                 , DataPool.DataPool.Instance.EllipseGraphicProperties.CopyProperties()
                 , DataPool.DataPool.Instance.StarGraphicProperties.CopyProperties()
                 , DataPool.DataPool.Instance.PolygonGraphicProperties.CopyProperties()
                 , DataPool.DataPool.Instance.TextGraphicProperties.CopyProperties()
                 , DataPool.DataPool.Instance.CurveGraphicProperties.CopyProperties()
                 , DataPool.DataPool.Instance.ImageGraphicProperties.CopyProperties()
            );

            // The selection is recorded in CutItems first, so the items remain listed after they
            // leave the folder.
            foreach (var selectedItems in MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems)
            {
                MainWindowViewModel.GetInstance().BrowsePageViewModel.CutItems.Add(selectedItems);
            }

            foreach (var selectedItems in MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems)
            {
                var deleteItem = MainWindowViewModel.GetInstance().BrowsePageViewModel.BrowserItems.FindInfo(selectedItems);
                // Folders and projects sit in separate lists. For a folder, the tabs opened inside
                // it are closed as well; for a project, only its own tab is closed.
                if (deleteItem.IsFolderInfo)
                {
                    currentParentFolder.Folders.Remove(selectedItems);
                    ProjectCommandsInnerUtility.DeleteTabPageInFolder(Folder.Find(selectedItems));
                }
                else
                {
                    currentParentFolder.Projects.Remove(selectedItems);
                    MainWindowViewModel.GetInstance().DeleteTabPage(selectedItems);
                }
            }
            // The browser is refreshed once, after all removals.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();
        }
    }
}
