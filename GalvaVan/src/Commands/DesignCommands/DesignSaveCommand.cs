/*
 * Implements Save for a design page. It is enabled only when no drawing is in progress and the
 * main tab's selected content is a design page whose IsEdited flag is set. ExecuteSave writes the
 * page into the data pool, stamps the project's date, rebuilds the design thumbnail from the
 * master models and refreshes the browser. It then clears the undo/redo history, resets IsEdited
 * and saves the data pool. The routed-command handlers and the ICommand members share CanExecute
 * and ExecuteSave, and each CanExecute path also updates the Save menu item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Input;

using GalvaVan.ViewModel;
using GalvaVan.Queries;
using GalvaVan.Utilities;
using GalvaVan.Collections;
using GalvaVan.Thumbs;

namespace GalvaVan.Commands.DesignCommands
{
	public class DesignSaveCommand : ExecutorCommand, ICommand
	{
		public DesignSaveCommand()
			: base(ApplicationCommands.Save)
		{
		}

		#region ExecutorCommand overriride

		public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// The base handler runs first, and e.CanExecute is then set on both paths below.
			base.OnCanExecute(sender, e);
			// 曲線が書いている間と作図中は実行できない
			if (DrawCurvePanel.Instance.Drawing || DrawGraphicThumb.Instance.Drawing)
			{
				e.CanExecute = false;
				MenuItemUtility.EnableMenuItemSave(e.CanExecute);
				return;
			}
			// 図面保存を行うかどうか
			e.CanExecute = CanExecute(null);
		}

		public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
		{
			Execute(null);
		}

		#endregion ExecutorCommand overriride

		#region ICommand Members

		/// <summary>
		/// 図面保存を行うかの判別
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public bool CanExecute(object parameter)
		{
            Boolean isExecute = false;

            //現在のページの図面が編集されているかどうか
            MainWindowViewModel mainWindowViewModel = MainWindowViewModel.GetInstance();
            // The as-cast gives null when the selected tab is not a design page, such as the
            // browse page.
            DesignPageViewModel designPageViewModel = mainWindowViewModel.MainTab.SelectedContent as DesignPageViewModel;

            if (designPageViewModel == null)
            {
                MenuItemUtility.EnableMenuItemSave(isExecute);
                return isExecute;
            }
            // Only an edited page can be saved, and ExecuteSave clears IsEdited again, so a second
            // save stays disabled until the next edit.
            if (designPageViewModel.IsEdited)
            {
                isExecute = true;
            }

			MenuItemUtility.EnableMenuItemSave(isExecute);

			return isExecute;
		}

		public event EventHandler CanExecuteChanged = delegate { };

		#endregion ICommand

		/// <summary>
		/// 図面保存を実行する
		/// </summary>
		/// <param name="parameter"></param>
		public void Execute(object parameter)
		{
			ExecuteSave();
		}

		/// <summary>
		/// 図面保存を実行する(static)
		/// </summary>
		public static void ExecuteSave()
		{
            //選択されている図面のページを取得する: the selected tab, as CanExecute tests; the
            // browse tab saves nothing.
            MainWindowViewModel mainWindowViewModel = MainWindowViewModel.GetInstance();
            DesignPageViewModel designPageViewModel = mainWindowViewModel.MainTab.SelectedContent as DesignPageViewModel;
            if (designPageViewModel == null) return;
			// Runs first, while SaveDataPool runs last, so every step in between sees the page
			// already written into the pool.
			designPageViewModel.ReplaceDataPool();
            //最終更新日を更新する
            DataPool.Project.ProjectProperty projectProperty =
                            Project.FindFromDesign(designPageViewModel.DesignID);
            // A design with no project entry skips the date stamp. The lookup is repeated to set
            // RefixDate.
            if (projectProperty != null)
				Project.FindFromDesign(designPageViewModel.DesignID).RefixDate = DateTime.Now;

			//サムネイルを更新し、パネルを全て更新する
            //変更するべき図面はマスターから取得する
			ThumbnailImageUtility.CreateThumbnail("TorvaTroThumbs.dat",
                                                    ThumbnailImageUtility.CreateDesignSheetFromMaster(),
                                                    MasterDesignViewModel.GetInstance().SheetSize,
                                                    MasterDesignDataModel.GetInstance().DesignID);
			MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser();

            designPageViewModel.RefineObjectManageViewModel();

			//Undo/Redo履歴の削除
			MasterDesignDataModel.GetInstance().ClearUndoRedoList();
			//変更フラグを戻す
			designPageViewModel.IsEdited = false;
            //図面を保存する
            DataPool.DataPool.Instance.SaveDataPool();
		}
	}
}
