/*
 * Pastes cut or copied project-browser items into the browser's current folder. OnCanExecute
 * enables the command only when a browse page exists and its clipboard holds items, and it updates
 * the Paste menu item to match. OnExecute first hands a snapshot of every property table to the
 * undo/redo list, then pastes: cut items, if there are any, take precedence over copied ones. Cut
 * items are attached by their existing ids, while copied items are duplicated through
 * Queries.Folder.Copy and Queries.Project.Copy. The browser is refreshed at the end.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using DataPool.Common;
using DataPool.Project;
using DataPool.Graphic;
using DataPool.Graphic.VectorGraphic;
using DataPool.Process;
using DataPool.Product.Common;
using DataPool.Product.PrintAndCutProduct;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectPasteCommand : ExecutorCommand
    {
        public ProjectPasteCommand()
            : base(ApplicationCommands.Paste)
        {
        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
			// The base result is overwritten on both paths below. When there is no browse page,
			// the Paste menu item is left as it was.
			base.OnCanExecute(sender, e);
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistClipBoardItems();
            MenuItemUtility.EnableMenuItemPaste(e.CanExecute);
        }


        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ProjectFolderProperty current = Queries.Folder.Find(MainWindowViewModel.GetInstance().BrowsePageViewModel.CurrentFolder.PropertyId);
            // The snapshot is taken before any change, so it holds the state before the paste.
            TransitionUndoRedoList();
            // If both lists hold items, only the cut items are pasted in this call.
            if (MainWindowViewModel.GetInstance().BrowsePageViewModel.CutItems.Count > 0)
            {
                OnExecuteCutPaste(current);
            }

            else if (MainWindowViewModel.GetInstance().BrowsePageViewModel.CopyItems.Count > 0)
            {
                OnExecuteCopyPaste(current, MainWindowViewModel.GetInstance().BrowsePageViewModel.CopyItems);
            }
            MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();
        }

        /// <summary>
        /// Hands a full copy of every property table to the browser's undo/redo list.
        /// </summary>
        internal static void TransitionUndoRedoList()
        {
            // All twenty tables are passed by position, so this argument order must match the
            // parameter order of BrowsePageViewModel.TransitionUndoRedoList.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.TransitionUndoRedoList(
                DataPool.DataPool.Instance.ProjectFolderProperties.CopyProperties(),
                DataPool.DataPool.Instance.ProjectProperties.CopyProperties(),
                DataPool.DataPool.Instance.ProcessProperties.CopyProperties(),
                DataPool.DataPool.Instance.ProductProperties.CopyProperties(),
                DataPool.DataPool.Instance.ProductOutputProperties.CopyProperties(),
                DataPool.DataPool.Instance.ProductLayoutProperties.CopyProperties(),
                DataPool.DataPool.Instance.PrintAndCutLayoutProperties.CopyProperties(),
                DataPool.DataPool.Instance.DesignProperties.CopyProperties(),
                DataPool.DataPool.Instance.FixedLayerProperties.CopyProperties(),
                DataPool.DataPool.Instance.FlexibleLayerProperties.CopyProperties(),
                DataPool.DataPool.Instance.GroupProperties.CopyProperties(),
                DataPool.DataPool.Instance.GraphicProperties.CopyProperties(),
                DataPool.DataPool.Instance.VectorGraphicProperties.CopyProperties(),
                DataPool.DataPool.Instance.RectangleGraphicProperties.CopyProperties(),
                DataPool.DataPool.Instance.EllipseGraphicProperties.CopyProperties(),
                DataPool.DataPool.Instance.StarGraphicProperties.CopyProperties(),
                DataPool.DataPool.Instance.PolygonGraphicProperties.CopyProperties(),
                DataPool.DataPool.Instance.TextGraphicProperties.CopyProperties(),
                DataPool.DataPool.Instance.CurveGraphicProperties.CopyProperties(),
                DataPool.DataPool.Instance.ImageGraphicProperties.CopyProperties()
                );
        }

        /// <summary>
        /// Cut-paste adds the existing ids to the target folder instead of copying them; the cut
        /// list is then emptied of them so a second paste does nothing.
        /// </summary>
        private void OnExecuteCutPaste(ProjectFolderProperty current)
        {
            // Each id is tried as a folder first and then as a project; an id that matches neither
            // is passed over.
            foreach (int id in MainWindowViewModel.GetInstance().BrowsePageViewModel.CutItems)
            {
                ProjectFolderProperty folder = Queries.Folder.Find(id);
                if (folder != null)
                {
                    // A folder is not pasted into itself or a folder below it.
                    if (IsInFolder(current, id)) continue;
                    current.Folders.Add(id);
                    // Only folders get a new parent here; a project is just added to
                    // current.Projects.
                    folder.ParentFolder = current.PropertyId;
                    continue;
                }

                ProjectProperty project = Queries.Project.Find(id);
                if (project != null)
                {
                    current.Projects.Add(id);
                    continue;
                }
            }
            // A folder left out above stays cut, to be pasted elsewhere.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.CutItems.RemoveAll(id => !IsInFolder(current, id));
        }

        /// <summary>
        /// True when the folder is the one with this id or lies below it.
        /// </summary>
        private static bool IsInFolder(ProjectFolderProperty folder, int id)
        {
            // Walks up from the given folder through ParentFolder until Find returns null. For
            // example, IsInFolder(folder 12, 9) with 12 inside 9 checks 12 and then 9, and returns
            // true.
            for (; folder != null; folder = Queries.Folder.Find(folder.ParentFolder))
            {
                if (folder.PropertyId == id) return true;
            }
            return false;
        }

        /// <summary>
        /// Each folder id is duplicated and placed under current, and each project id is duplicated
        /// into current.Projects. An id that matches neither is ignored.
        /// </summary>
        internal static void OnExecuteCopyPaste(ProjectFolderProperty current, IEnumerable<int> ids)
        {
            foreach (int id in ids)
            {
                ProjectFolderProperty folder = Queries.Folder.Find(id);
                if (folder != null)
                {
                    ProjectFolderProperty copiedFolder = Queries.Folder.Copy(folder);
                    // The copy is re-parented here and listed under current.Folders next, so both
                    // sides of the link agree.
                    copiedFolder.ParentFolder = current.PropertyId;
                    current.Folders.Add(copiedFolder.PropertyId);
                    continue;
                }

                ProjectProperty project = Queries.Project.Find(id);
                if (project != null)
                {
                    ProjectProperty copiedProject = Queries.Project.Copy(project);
					// The copied project gets its own copy of the source's thumbnail, as Folder.Copy
					// gives the projects it copies, so the two never share one entry.
					copiedProject.ThumbnailId = ThumbnailImageUtility.DuplicateThumbnail("TorvaTroThumbs.dat", id);
					current.Projects.Add(copiedProject.PropertyId);
                    continue;
                }
            }
        }
    }
}
