/*
 * Moves the browser's selected folders and projects into the folder chosen as the drop target.
 * OnCanExecute requires a browse page with selected items. OnExecute requires a non-negative
 * DropFolder, records copies of the folder and project property sets through
 * TransitionUndoRedoList, and resolves the destination. It also resets DropFolder to -1 so that
 * each drop is consumed once. Each selected id is then unlinked from the current folder's lists
 * and linked into the destination's, and the browser is refreshed.
 */
using System;
using System.Windows.Input;
using SDK = GalvaVan;
using DataPool;
using DataPool.Project;
using Utils = GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Collections.Generic;
using GalvaVan.Utilities;
using GalvaVan.Queries;
using GalvaVan.Collections;

namespace GalvaVan.Commands.ProjectCommands
{
    /// <summary>
    /// プロジェクト移動コマンドクラス
    /// </summary>
    public class ProjectMoveCommand : SDK.Commands.ExecutorCommand
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ProjectMoveCommand()
        {
            // Unlike the other commands here, no key gesture is passed to the base; only _name is
            // set.
            _name = "Move";
        }

        /// <summary>
        /// C コマンド実行可能
        /// </summary>
        /// param name="sender">送信オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);

            // SDK.MainWindowViewModelが空の場合、返却。
            if (SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.IsExistSelectedItems();
        }

        /// <summary>
        /// C コマンド
        /// </summary>
        /// <param name="sender">送信オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // SDK.MainWindowViewModelが空の場合、返却。
            if (SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel == null)
            {
                return;
            }

			// ドロップ先が設定されていない場合は処理しない
			if (SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.DropFolder < 0) {
				return;
			}
			// An empty selection still consumes the drop target, because DropFolder goes back to
			// -1 before returning.
			if (SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems.Count <= 0) {
				SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.DropFolder = -1;
				return;
			}

            // The copies are taken before any list is changed, so they hold the state as it was
            // before the move.
            SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.TransitionUndoRedoList( new object[] { DataPool.DataPool.Instance.ProjectFolderProperties.CopyProperties(), DataPool.DataPool.Instance.ProjectProperties.CopyProperties() } );

            // 移動先を取得
            var destinationFolder = SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.BrowserItems.FindInfo(SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.DropFolder); 

            if (destinationFolder == null) { 
                // A destination that is not among the browser items is looked up among the
                // selected folders instead.
                destinationFolder = SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedFolders.FindInfo(SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.DropFolder);
            }
			// DropFolder is reset before the null checks below, so a failed lookup also clears it.
			SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.DropFolder = -1;
            if (destinationFolder == null)
            {
                return;
            }

            ProjectFolderProperty destinationProperty = Queries.Folder.Find(destinationFolder.PropertyId);
            if (destinationProperty == null)
            {
                return;
            }

            // The source for every moved item is the browser's current folder, and ids are removed
            // from its lists rather than from each item's own parent.
            ProjectFolderProperty currentProperty = Queries.Folder.Find(SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.CurrentFolder.PropertyId);
            if (currentProperty == null)
            {
                return;
            }

            foreach (int propertyId in SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems)
            {
                // 見つからなければ次へ
                BrowserItemInfo info = SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.BrowserItems.FindInfo(propertyId) as BrowserItemInfo;
                if (info == null)
                {
                    continue;
                }

                // フォルダだった場合
                if (info.IsFolderInfo)
                {
                    ProjectFolderProperty property = Queries.Folder.Find(propertyId);
                    if (property == null)
                    {
                        continue;
                    }

                    currentProperty.Folders.Remove(property.PropertyId);
                    destinationProperty.Folders.Add(property.PropertyId);
                    // A folder is moved in three steps: it is removed from the current folder's
                    // Folders, added to the destination's Folders, and has its ParentFolder set to
                    // the destination id.
                    property.ParentFolder = destinationProperty.PropertyId;
                }
                // プロジェクトだった場合
                else
                {
                    ProjectProperty property = Queries.Project.Find(propertyId);
                    if (property == null)
                    {
                        continue;
                    }

                    currentProperty.Projects.Remove(property.PropertyId);
                    // Projects only change list membership, and no parent field is set on a
                    // ProjectProperty.
                    destinationProperty.Projects.Add(property.PropertyId);
                }
            }

            SDK.ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();
        }
    }
}
