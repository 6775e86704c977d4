/*
 * Opens the one item selected on the browse page as the current folder. A subfolder found among
 * the browser items is appended to the folder path, while an entry already on the path cuts the
 * path back to it. Either way the matching entry becomes the current folder and its id is saved as
 * the last opened folder. The selection is then cleared before the browser refreshes.
 */
using GalvaVan.Collections;
using GalvaVan.ViewModel;
using System.Windows.Input;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectOpenFolderCommand : ExecutorCommand
    {
        public ProjectOpenFolderCommand() { _name = "OpenFolder"; }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled; the checks are done in OnExecute.
            e.CanExecute = true;
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var model = MainWindowViewModel.GetInstance().BrowsePageViewModel;
            if (model is null)
            {
                return;
            }
            // 選択したアイテムが無い
            if (model.SelectedItems.Count != 1)
            {
                return;
            }

            // 選択されたアイテム取得
            var selectedItem = model.BrowserItems.FindInfo(model.SelectedItems[0]);
            // サブフォルダ
            if (selectedItem != null)
            {
                selectedItem = selectedItem.Clone();
                model.SelectedFolders.Add(selectedItem);
            }
            // 親フォルダ
            if (selectedItem is null)
            {
                selectedItem = model.SelectedFolders.FindInfo(model.SelectedItems[0]);
                if (selectedItem is null)
                {
                    return;
                }

                int count = model.SelectedFolders.Count;
                int start = model.SelectedFolders.IndexOf(selectedItem);

                // Drops every entry after the chosen one, working from the end: with five entries
                // and the chosen one at index 2, indexes 4 and 3 are removed.
                for (int index = count - 1; index > start; index--)
                {
                    model.SelectedFolders.RemoveAt(index);
                }
            }
            
            // カレントフォルダのフラグを切り替える
            foreach (var item in model.SelectedFolders)
            {
                item.IsCurrentFolder = (item.PropertyId == selectedItem.PropertyId);
            }

            // 最後にオープンしたフォルダを保存する
            DataPool.DataPool.Instance.AppSetting.BrowserLastOpenedFolder = selectedItem.PropertyId;

            // SelectedItemsをクリア
            model.SelectedItems.Clear();
            model.UpdateBrowser();
        }
    }
}
