/*
 * Holds the clipart, frame and template lists for a library view. They are filled from the
 * Entities and Thumbnails folder trees under the preferences' contents path. Each entity file is
 * paired by index with a thumbnail file. The clipart list also shows subfolders, and moving down
 * or up rebuilds it from the current clipart folder paths. A double click on an entry either opens
 * a folder or parses the file and adds its elements to the master design document, selecting them
 * and recording an undo step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Printing;
using System.Xml.Linq;
using System.Windows;
using GalvaVan.Collections;
using GalvaVan.SpecFactory;
using GalvaVan.Utilities;

namespace GalvaVan.ViewModel
{
    public class ContentsViewModel
    {
        /// <summary>
        /// The shared instance is created on the first call, and its constructor reads all three
        /// libraries from disk.
        /// </summary>
        public static ContentsViewModel GetInstance()
        {
            if (singleton == null)
            {
                singleton = new ContentsViewModel();
            }
            return singleton;
        }

        /// <summary>
        /// ライブラリクリップアート
        /// Cliparts library.
        /// </summary>
        public ContentsInfoCollection Cliparts
        {
            get;
            set;
        }

        /// <summary>
        /// ライブラリフレーム
        /// Frames library.
        /// </summary>
        public ContentsInfoCollection Frames
        {
            get;
            set;
        }

        /// <summary>
        /// ライブラリテンプレート
        /// Templates library.
        /// </summary>
        public ContentsInfoCollection Templates
        {
            get;
            set;
        }

        public string ContentsEntityPath
        {
            get;
            set;
        }

        public string ContentsThumbnailPath
        {
            get;
            set;
        }

        public string CurrentClipartsEntityPath
        {
            get;
            set;
        }

        public string CurrentClipartsThumbnailPath
        {
            get;
            set;
        }

        /// <summary>
        /// The selected tab decides which collection the index-based methods ImportContents and
        /// ContentsViewDoubleClick read from.
        /// </summary>
        public LibraryTabState SelctedTab
        {
            get;
            set;
        }

        private static ContentsViewModel singleton = null;

        /// <summary>
        /// These segments start with a backslash so they can be joined directly to a path that has
        /// no trailing separator. LoadContents trims that separator for this reason.
        /// </summary>
        private static string SLASH = "\\";

        private static string CLIPARTS = "\\Cliparts";

        private static string FRAMES = "\\Frames";

        private static string TEMPLATES = "\\Templates";

        private static string ENTITIES = "\\Entities";

        private static string THUMBNAILS = "\\Thumbnails";

        /// <summary>
        /// フォルダーイメージ
        /// folder image.
        /// </summary>
        private static string FOLDER_IMG = "pack://application:,,,/GalsaVio;component/CustomExplorer/Image/folder.png";

        public ContentsViewModel()
        {
            this.Cliparts = new ContentsInfoCollection();
            this.Frames = new ContentsInfoCollection();
            this.Templates = new ContentsInfoCollection();
            this.SelctedTab = LibraryTabState.Clipart;
            this.LoadContents();
        }

        /// <summary>
        /// Loads the libraries from the contents folder of the preferences; a relative folder lies
        /// beside the program.
        /// </summary>
        public void LoadContents()
        {
            // With base directory "C:\App\" and preference "Contents\", this gives
            // "C:\App\Contents". The entity root is then "C:\App\Contents\Entities". A rooted
            // preference path replaces the base directory in Path.Combine.
            string contentsPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                DataPool.DataPool.Instance.Preference.ContentsPath)).TrimEnd(Path.DirectorySeparatorChar);
            this.ContentsEntityPath = contentsPath + ENTITIES;
            this.ContentsThumbnailPath = contentsPath + THUMBNAILS;
            // Each reload resets clipart browsing to the Cliparts root.
            this.InitializedCliparts();
            this.LoadContentsInfo(this.ContentsThumbnailPath + FRAMES, this.ContentsEntityPath + FRAMES, Frames, ContentsTypeEnum.Frame);
            this.LoadContentsInfo(this.ContentsThumbnailPath + TEMPLATES, this.ContentsEntityPath + TEMPLATES, Templates, ContentsTypeEnum.Template);
        }

        public void InitializedCliparts()
        {
            string pathThumb = this.ContentsThumbnailPath + CLIPARTS;
            string pathEntity = this.ContentsEntityPath + CLIPARTS;
            this.CurrentClipartsThumbnailPath = pathThumb;
            this.CurrentClipartsEntityPath = pathEntity;
            this.LoadCliparts(pathThumb, pathEntity);
            this.NotifyClipartsFolderState();
        }

        /// <summary>
        /// Tells the library view, through the LibraryUtility hooks, whether the clipart folder shown
        /// is below the Cliparts root and whether it is a stock-image folder.
        /// </summary>
        public void NotifyClipartsFolderState()
        {
            LibraryUtility.SetIsignStockLink(CurrentClipartsEntityPath);
            // Moving up is enabled only when the shown folder is not the Cliparts root itself.
            LibraryUtility.SetIsEnableUpMove(CurrentClipartsEntityPath != ContentsEntityPath + CLIPARTS);
        }

        /// <summary>
        /// Only the clipart library lists the folders it holds.
        /// </summary>
        private void LoadCliparts(string pathThumb, string pathEntity)
        {
            // Subfolder entries are added only when the file listing succeeded. They go to the
            // front of the list, ahead of the files.
            if (LoadContentsInfo(pathThumb, pathEntity, Cliparts, ContentsTypeEnum.Clipart))
            {
                MakeDirectoryInfo(new DirectoryInfo(pathThumb), new DirectoryInfo(pathEntity), Cliparts);
            }
        }

        private bool LoadContentsInfo(string pathThumb, string pathEntity, ContentsInfoCollection collection, ContentsTypeEnum type)
        {
            // The collection is cleared first, so a missing folder leaves an empty list instead of
            // stale entries.
            collection.Clear();
            //テンプレート用ディレクトリ情報
            //Template directory information.
            DirectoryInfo dThumb = new DirectoryInfo(pathThumb);
            DirectoryInfo dEntity = new DirectoryInfo(pathEntity);
            // Both the entity folder and the thumbnail folder must exist. Otherwise the library
            // stays empty and false is returned.
            if(!dEntity.Exists || !dThumb.Exists)
            {
                return false;
            }
            //ファイルドリー列挙
            //File Directory enumeration.
            List<FileInfo> listTs = null;
            List<FileInfo> listEs = null;
            if(!LibraryUtility.GetFileInfoSource(dThumb, dEntity, ref listTs, ref listEs))
            {
                return false;
            }
            if (listTs == null || listEs == null)
            {
                return false;
            }
            MakeContentsInfo(listTs, listEs, collection, type);
            return true;
        }

        private void MakeContentsInfo(List<FileInfo> listTs, List<FileInfo> listEs, ContentsInfoCollection collection, ContentsTypeEnum type)
        {
            // Thumbnail i is used for entity i, so the two lists must be in the same order. listTs
            // must also hold at least as many items as listEs, or indexing throws.
            for (int i = 0; i < listEs.Count; i++)
            {
                ContentsInfo info = new ContentsInfo();
                info.Type = type;
                // Passing null as the new extension strips the extension, so "star.svg" becomes
                // the name "star".
                info.Name = Path.ChangeExtension(listEs[i].Name, null);
                info.EntityPath = listEs[i].FullName;
                info.ThumbnailPath = listTs[i].FullName;
                info.IsUsers = false;
                collection.Add(info);
            }
        }

        private void MakeDirectoryInfo(DirectoryInfo dThumb, DirectoryInfo dEntity, ContentsInfoCollection collection)
        {
            DirectoryInfo[] dTs = dThumb.GetDirectories();
            DirectoryInfo[] dEs = dEntity.GetDirectories();
            // Folder entries are added only when the LibraryUtility check on both subfolder arrays
            // passes.
            if (!LibraryUtility.IsExistiSignStockFolder(dTs, dEs))
            {
                return;
            }
            // Only the entity subfolders are listed. Each one is inserted at index 0, so folders A
            // then B end up as B, A, followed by the files.
            for (int i = 0; i < dEs.Count(); i++)
            {
                ContentsInfo info = new ContentsInfo();
                info.Type = ContentsTypeEnum.Folder;
                info.Name = Path.ChangeExtension(dEs[i].Name, null);
                info.EntityPath = dEs[i].FullName;
                // Folders show a fixed packed application image instead of a thumbnail file.
                info.ThumbnailPath = FOLDER_IMG;
                info.IsUsers = false;
                collection.Insert(0, info);
            }
        }

        private ContentsInfoCollection GetCurrentContentsInfoCollection()
        {
            // Clipart is the fallback for every tab value other than Frame and Template, including
            // any value cast from an out-of-range index.
            ContentsInfoCollection src = Cliparts;
            if (SelctedTab == LibraryTabState.Frame)
            {
                src = Frames;
            }
            else if (SelctedTab == LibraryTabState.Template)
            {
                src = Templates;
            }
            return src;
        }

        private ContentsTypeEnum GetCurrentContentsType()
        {
            return ContentsTypeEnum.Clipart;
        }

        /// <summary>
        /// 選択中のタブをセットする
        /// Set the selected tab.
        /// </summary>
        /// <param name="index"></param>
        public void SetSelctedTab(int index)
        {
            // The index is cast without a range check: 0 is Clipart, 1 is Frame and 2 is Template,
            // following the enum order.
            this.SelctedTab = (LibraryTabState)index;
        }

        public void ImportContents(int index)
        {
            //ライブラリソース
            //Library Resources.
            ContentsInfoCollection srcInfos = GetCurrentContentsInfoCollection();
            ContentsInfo info = srcInfos[index];
            // When no parser ticket is found for the file's extension, nothing is imported.
            if (!ParserSpecFactory.Instance.SearchTicket(Path.GetExtension(info.EntityPath), true))
            {
                return;
            }
            // The entity file is parsed into elements placed at the origin for the current sheet
            // size.
            List<XElement> list = ParserSpecFactory.Instance.Parser.Import(new Point(0, 0), MasterDesignViewModel.GetInstance().SheetSize, info.EntityPath);
            
            ImportImageXElement(list); 
            
        }

        public void ImportImageXElement(List<XElement> list)
        {
            if (list == null)
            {
                return;
            }
            // The current document is saved as the previous state, and the selection is cleared,
            // before the new elements are added.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            SelectorUtility.GetInstance().UnSelectedAllItems();
            MasterDesignViewModel.GetInstance().SelectedDocument.Clear();
            foreach (XElement element in list)
            {
                MasterDesignDataModel designModel = MasterDesignDataModel.GetInstance();
                designModel.DesignDocument.Add(element);
            }
            foreach (XElement element2 in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                XElementUtility.SetXElementIsDecorate(element2, true);
            }
            // The undo/redo step is recorded after the elements are in the document, and the
            // object manager is refreshed with the updated document.
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);

            // The imported elements become the selection. The context bar is chosen from the first
            // of them, so the list must hold at least one element.
            foreach (XElement element3 in list)
            {
                MasterDesignViewModel.GetInstance().AddSelectedDocument(element3);
            }
            MasterDesignViewModel.GetInstance().SelectContextBar(MasterDesignViewModel.GetInstance().SelectedDocument[0]);
        }

        public void ContentsViewDoubleClick(int index)
        {
            //ライブラリソース
            //Library Resources.
            ContentsInfoCollection srcInfos = GetCurrentContentsInfoCollection();
            ContentsInfo info = srcInfos[index];
            // An entry whose extension has no parser ticket is treated as folder navigation.
            // ReferContentsFolder then ignores any entry that is not a folder.
            if (!ParserSpecFactory.Instance.SearchTicket(Path.GetExtension(info.EntityPath), false))
            {
                //フォルダーの場合遷移処理を行います。
                //In case of the folder, transition processing is performed.
                ReferContentsFolder(info);
                return;
            }
            ImportContents(index);
        }

        private void ReferContentsFolder(ContentsInfo info)
        {
            if (info.Type != ContentsTypeEnum.Folder)
            {
                return;
            }
            // For example, "C:\App\Contents\Entities\Cliparts\Animals" becomes
            // "\Cliparts\Animals". The thumbnail folder is then
            // "C:\App\Contents\Thumbnails\Cliparts\Animals".
            string referPathEntity = info.EntityPath.Replace(ContentsEntityPath, "");
            this.CurrentClipartsThumbnailPath = ContentsThumbnailPath + referPathEntity;
            this.CurrentClipartsEntityPath = info.EntityPath;
            LoadCliparts(CurrentClipartsThumbnailPath, CurrentClipartsEntityPath);
            LibraryUtility.SetIsignStockLink(info.EntityPath);
            // After descending, the shown folder is always below the Cliparts root, so moving up
            // is enabled.
            LibraryUtility.SetIsEnableUpMove(true);
        }

        public void UpMoveContentsFolder(ContentsInfo info)
        {
            // The entity path is made relative to the Entities root. A folder entry then loses one
            // path segment, and any other entry loses two.
            string upMoveEntityPath = info.EntityPath.Replace(ContentsEntityPath, "");
            int lastSlashPos = upMoveEntityPath.LastIndexOf(SLASH);
            upMoveEntityPath = upMoveEntityPath.Remove(lastSlashPos);
            // For the file "\Cliparts\Animals\cat.svg", the first strip gives "\Cliparts\Animals"
            // and the second gives "\Cliparts". For "\Cliparts\cat.svg" the second strip leaves
            // "", and the method returns without moving.
            if (info.Type != ContentsTypeEnum.Folder)
            {
                lastSlashPos = upMoveEntityPath.LastIndexOf(SLASH);
                upMoveEntityPath = upMoveEntityPath.Remove(lastSlashPos);
                if (upMoveEntityPath == "")
                {
                    return;
                }
            }
            bool state = false;
            // Moving up stays enabled unless the target is the Cliparts root. A target of
            // "\Cliparts" disables it.
            if (ContentsEntityPath + CLIPARTS != ContentsEntityPath + upMoveEntityPath)
            {
                state = true;
            }
            // The current clipart paths are updated before reloading, so later navigation and
            // NotifyClipartsFolderState use the new folder.
            this.CurrentClipartsThumbnailPath = ContentsThumbnailPath + upMoveEntityPath;
            this.CurrentClipartsEntityPath = ContentsEntityPath + upMoveEntityPath;
            LoadCliparts(CurrentClipartsThumbnailPath, CurrentClipartsEntityPath);
            LibraryUtility.SetIsignStockLink(ContentsEntityPath + upMoveEntityPath);
            LibraryUtility.SetIsEnableUpMove(state);
        }

        /// <summary>
        /// The member order matches the indices passed to SetSelctedTab.
        /// </summary>
        public enum LibraryTabState
        {
            Clipart,
            Frame,
            Template
        }
    }
}
