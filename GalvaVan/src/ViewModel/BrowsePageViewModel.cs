/*
 * Holds the state of the project browser page: the path from the root folder to the current
 * folder, the items shown for that folder, the selected, cut and copied ids, and undo and redo
 * stacks of data pool snapshots. InitializeBrowser picks the starting folder and builds the path,
 * and UpdateBrowser fills the list from the folder and project properties. Commands push a
 * snapshot through TransitionUndoRedoList before changing the pool. Undo and Redo apply a
 * snapshot, rebuild the cut list from the restored folders and refresh the list.
 */
using DataPool;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using DataPool.Common;
using DataPool.Process;
using DataPool.Project;
using GalvaVan.Commands;
using GalvaVan.Utilities;
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows.Controls;
using GalvaVan.Commands.ProjectCommands;
using GalvaVan.Queries;
using GalvaVan.Collections;
using GalvaVan.Graphic;
using System.Windows.Media.Media3D;
using System.Windows;
using System.Windows.Media.Animation;
using GalvaVan.PrimitiveControls;

namespace GalvaVan.ViewModel
{
    public class BrowsePageViewModel : BasePageViewModel
	{
        public System.Windows.Controls.ListView BrowserListView;

        public Action<bool> IsEnableDupicate = null;
        public Action<bool> IsEnableDelete = null;

        /// <summary>
        /// Path from the root to the current folder, root first; the last entry is the folder being
        /// shown.
        /// </summary>
        public BrowserItemInfoCollection SelectedFolders
        {
            get;
            set;
        }
        public BrowserItemInfo CurrentFolder
        {
            // Last throws on an empty path, so InitializeBrowser must have filled SelectedFolders
            // before anything reads this.
            get { return SelectedFolders.Last(); }
        }
        public BrowserItemInfoCollection BrowserItems
        {
            get;
            set;
        }
        public ObservableCollection<int> SelectedItems
        {
            get;
            set;
        }
        /// <summary>
        /// Ids of cut folders and projects; ClearCutItems deletes them for good and empties the
        /// list.
        /// </summary>
        public List<int> CutItems
        {
            get;
            set;
        }
        public List<int> CopyItems
        {
            get;
            set;
        }

        public int DropFolder
        {
            get;
            set;
        }

        public BrowserSortInfoCollection BrowserSortOptions
        {
            get;
            set;
        }
        
        /// <summary>
        /// Newest entry first on both lists: new snapshots go in with AddFirst, and Undo and Redo
        /// take First.
        /// </summary>
        private LinkedList<MementoDataPoolCollection> _undoList = new LinkedList<MementoDataPoolCollection>();
        private LinkedList<MementoDataPoolCollection> _redoList = new LinkedList<MementoDataPoolCollection>();

        public BrowsePageViewModel()
        {
            SelectedFolders = new BrowserItemInfoCollection();

            BrowserItems = new BrowserItemInfoCollection();

            BrowserItems.Initialize();
            SelectedItems = new ObservableCollection<int>();
            CutItems = new List<int>();
            CopyItems = new List<int>();

            BrowserSortOptions = new BrowserSortInfoCollection();
 
            // -1 marks no folder, the same marker ParentFolder uses for the root.
            DropFolder = -1;
			
            ClearUndoRedoList();
        }



        public void InitializedCommnadBinding( UIElement elem, params UIElement[] buttons )
        {
            CommnadBinder.SetCommandsBinding( elem, ProjectCommandsGovernor.GetInstance().ProjectCommands );
            CommnadBinder.SetKeyBinding( elem, ProjectCommandsGovernor.GetInstance().ProjectCommands );

        }

        public void InitializeButtonCommandBinding( params UIElement[] buttons )
        {

            foreach( UIElement button in buttons ) {
                // Each button must be a ButtonCore, whose CommandKey picks the project command it
                // is bound to.
                ButtonCore buttonCore = button as ButtonCore;
                CommnadBinder.SetButtonBinding( buttonCore, ProjectCommandsGovernor.GetInstance().FindCommand( buttonCore.CommandKey ) );
            }
        }

        public void InitializeBrowser()
        {
            ProjectFolderProperty initialFolder = null;
            ProjectFolderProperties folders = DataPool.DataPool.Instance.ProjectFolderProperties;

            // An empty folder pool gets a new root named Top with parent -1, and that root is the
            // folder shown.
            if( folders.Count <= 0 ) {
                initialFolder = folders.AddProperty( -1 );
                initialFolder.Name = "Top";
            }
 
            if( initialFolder == null ) {
                // Otherwise the last opened folder is tried, then a folder named Top, whose id is
                // saved as the last opened one; if several folders are named Top, the last in the
                // pool wins. If no folder is found, the method returns with the path unchanged.
                int lastOpenedId = DataPool.DataPool.Instance.AppSetting.BrowserLastOpenedFolder;
                if( lastOpenedId >= 0 ) {
                     initialFolder = folders.FindProperty( lastOpenedId );
                }
                if( initialFolder == null ) {
                    foreach(ProjectFolderProperty folder in folders) {
                        if( folder.Name == "Top" ) {
                            initialFolder = folder;
                            DataPool.DataPool.Instance.AppSetting.BrowserLastOpenedFolder = initialFolder.PropertyId;
                        }
                    }
                }
                if( initialFolder == null ) {
                    return;
                }
            }
            
            SelectedFolders.Clear();

            ProjectFolderProperty folder1 = initialFolder;
            // Walks up the parent chain, inserting each folder at the front so the root ends up
            // first: current folder C inside B inside Top gives Top, B, C, with only C marked
            // current. The walk stops at a negative parent or when a parent id is not found.
            while( folder1 != null ) {

                BrowserItemInfo folder = new BrowserItemInfo();
                folder.Name = folder1.Name;
                folder.PropertyId = folder1.PropertyId;
                folder.IsFolderInfo = true;
                folder.IsCurrentFolder = folder1 == initialFolder ? true : false;

                SelectedFolders.Insert( 0, folder );
                if( folder1.ParentFolder < 0 ) {
                    break;
                }

                folder1 = folders.FindProperty( folder1.ParentFolder );
            }

            UpdateBrowser();
        }

        public void UpdateBrowser()
        {
            ProjectFolderProperties folders = DataPool.DataPool.Instance.ProjectFolderProperties;
            ProjectProperties projects = DataPool.DataPool.Instance.ProjectProperties;

            // If the current folder no longer exists, the list keeps its old items.
            ProjectFolderProperty currentFolder = folders.FindProperty( CurrentFolder.PropertyId );
            if( currentFolder == null ) {
                return;
            }

            BrowserItems.Clear();

            // Subfolders are listed before projects, each in their stored order; ids with no
            // property are skipped.
            foreach( int folderId in currentFolder.Folders ) {
                ProjectFolderProperty folder = folders.FindProperty( folderId );
                if( folder != null ) {
                    BrowserItemInfo info = new BrowserItemInfo();
                    info.Name = folder.Name;
                    info.RefixDate = folder.RefixDate;
                    info.PropertyId = folder.PropertyId;
                    info.IsFolderInfo = true;

                    BrowserItems.Add( info );
                }
            }
            // The thumbnail file is opened once per refresh and read into a table in which each
            // project looks up its ThumbnailId; the file is closed after the last project.
            FileStream thumsFile = TorvaTroThumsDatUtility.ReadOpen( "TorvaTroThumbs.dat" );
            Hashtable hashTable = TorvaTroThumsDatUtility.GetHashTable(thumsFile);

            foreach( int projectId in currentFolder.Projects ) {
                ProjectProperty project = projects.FindProperty( projectId );

                if( project != null ) {
                    BrowserItemInfo item = new BrowserItemInfo
                    {
                        Name = project.Name,
                        RefixDate = project.RefixDate,
                        PropertyId = project.PropertyId,
                        IsFolderInfo = false,
                        ProjectThumb = TorvaTroThumsDatUtility.ExtractHashTable(hashTable, project.ThumbnailId)
                    };
                    BrowserItems.Add( item );
                }
            }

            TorvaTroThumsDatUtility.Close( thumsFile );
 

        }

        public void ModifyItemName( BrowserItemInfo info )
        {
            // A folder rename changes only the data; a project rename also retitles the first open
            // design tab showing that project.
            if( info.IsFolderInfo ) {
                ProjectFolderProperty folder = Folder.Find( info.PropertyId );
                if( folder == null ) {
                    return;
                }
                folder.Name = info.Name;
                return;
            }
            ProjectProperty project = Project.Find( info.PropertyId );
            if( project == null ) {
                return;
            }
            project.Name = info.Name;

            MainWindowViewModel viewModel = MainWindowViewModel.GetInstance();

            foreach( BasePageViewModel vm in viewModel.TabPageViewModels ) {
                if( vm is DesignPageViewModel ) {
                    DesignPageViewModel designVm = vm as DesignPageViewModel;
                    if( designVm.DesignID == info.PropertyId ) {
                        designVm.Title = info.Name;
                        break;
                    }

                }
            }
        }

        public void ClearCutItems()
        {
            // Each id is tried as a folder first, and as a project only when no folder has it; ids
            // matching neither are dropped with the rest when the list is cleared.
            foreach( int id in CutItems ) {
                ProjectFolderProperty folder = Folder.Find( id );

                if( folder != null ) {
                    Folder.Delete( folder );
                }
                else {
                    ProjectProperty project = Project.Find( id );
                    if( project != null ) {
                        Project.Delete( project.PropertyId );
                    }
                }
            }
            CutItems.Clear();
        }

        public void CleanUpBrowser()
        {
            ClearCutItems();
        }

        public override void Activate(UIElement elem)
        {
            // Binds the project commands and their key gestures to the page element and clears any
            // cursor override.
            InitializedCommnadBinding(elem, new UIElement[] { });
            System.Windows.Input.Mouse.OverrideCursor = null;
            // A design tab puts its design into the selection; back here the commands act on the
            // items the list shows selected.
            if( BrowserListView != null ) {
                SelectedItems.Clear();
                foreach( BrowserItemInfo info in BrowserListView.SelectedItems ) {
                    SelectedItems.Add( info.PropertyId );
                }
            }
        }

		/// <summary>
		/// A restored state brings back the cut list with it: what no folder holds (the root
		/// aside) is what a cut took out and no paste put back, so it can be pasted again, and an
		/// item a restore put back in a folder is no longer deleted when the cut is cleared.
		/// </summary>
		private void RestoreCutItems()
		{
            ProjectFolderProperties folders = DataPool.DataPool.Instance.ProjectFolderProperties;
            CutItems.Clear();
            // Non-root folders that no folder lists as a child, e.g. folder 7 whose ParentFolder
            // is 3 but which is missing from folder 3's Folders.
            CutItems.AddRange( folders.Where( x => x.ParentFolder >= 0 && !folders.Any( y => y.Folders.Contains( x.PropertyId ) ) ).Select( x => x.PropertyId ) );
            // Projects that no folder lists under Projects.
            CutItems.AddRange( DataPool.DataPool.Instance.ProjectProperties.Where( x => !folders.Any( y => y.Projects.Contains( x.PropertyId ) ) ).Select( x => x.PropertyId ) );
		}

		private void ClearUndoRedoList()
		{
            _undoList.Clear();
			_redoList.Clear();
		}

		public int GetUndoListCount()
		{
			return _undoList.Count;
		}

		/// <summary>
		/// Needs a non-empty undo list, since First is null on an empty LinkedList;
		/// IsExistUndoItems tells whether there is one.
		/// </summary>
		public void Undo()
		{
            MementoDataPoolCollection newMemento = new MementoDataPoolCollection();
            newMemento.SetMemnto( _undoList.First.Value );
            _redoList.AddFirst( newMemento );

			// RestoreCutItems runs after the snapshot is applied because it reads the restored
			// folders, and UpdateBrowser runs after that so the list shows them.
			_undoList.First.Value.Memento();
			RestoreCutItems();

			_undoList.RemoveFirst();

			UpdateBrowser();
			MainWindowViewModel.GetInstance().DeleteTabPage();
		}
        /// <summary>
        /// Takes the state from before a change; any new change clears the redo list, since redo
        /// entries only follow from undone states.
        /// </summary>
        public void TransitionUndoRedoList( params object[] objects )
		{
            MementoDataPoolCollection memnto = new MementoDataPoolCollection();
            memnto.SetMemnto( objects );
            _undoList.AddFirst( memnto );

			_redoList.Clear();

		}

		public int GetRedoListCount()
		{
			return _redoList.Count;
		}

		/// <summary>
		/// Mirrors Undo: the redo head becomes an undo entry, is applied, is used to rebuild the
		/// cut list and is then dropped.
		/// </summary>
		public void Redo( params object[] objects )
		{
            MementoDataPoolCollection newMemento = new MementoDataPoolCollection();
            newMemento.SetMemnto( _redoList.First.Value );
            _undoList.AddFirst( newMemento );

			_redoList.First.Value.Memento();
			RestoreCutItems();
			
			_redoList.RemoveFirst();

            UpdateBrowser();
			MainWindowViewModel.GetInstance().DeleteTabPage();
		}

        public bool IsExistSelectedItems()
        {
            if (SelectedItems.Count < 1)
            {
                return false;
            }
            return true;
        }

        public bool IsExistClipBoardItems()
        {
            // True when either the cut list or the copy list holds an id.
            if( CutItems.Count < 1 && CopyItems.Count < 1 ) {
                return false;
            }
            return true;
        }

        public bool IsExistBrowserItems()
        {
            if( BrowserItems.Count < 1 ) {
                return false;
            }
            return true;
        }

		public bool IsExistUndoItems()
		{
			if (_undoList.Count < 1)
			{
				return false;
			}
			return true;
		}

		public bool IsExistRedoItems()
		{
			if (_redoList.Count < 1)
			{
				return false;
			}
			return true;
		}

        public void SetDuplicateEnable( bool isEnable )
        {
            // The callbacks are optional; with none assigned, these calls do nothing.
            if( IsEnableDupicate != null ) {
                IsEnableDupicate( isEnable );
            }
        }

        public void SetDeleteEnable( bool isEnable )
        {
            if( IsEnableDelete != null ) {
                IsEnableDelete( isEnable );
            }
        }

	}
}
