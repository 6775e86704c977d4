using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalvaVan.Collections;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.ControlLibrary
{
    /// <summary>
    /// The library of the design page: the clip art, frames and templates of the contents folder
    /// (ContentsViewModel). A double click imports an item; an item dragged onto the sheet goes as a
    /// dropped file, which MultipurposeViewer imports at the drop point.
    /// </summary>
    public partial class LibraryPanel : UserControl
    {
        private Point _dragStart;

        private ContentsInfo _dragInfo;

        public LibraryPanel()
        {
            InitializeComponent();

            this.DataContext = ContentsViewModel.GetInstance();
        }

        /// <summary>
        /// Each design tab has its own panel: the one shown takes the hooks and the current state.
        /// </summary>
        private void LibraryPanel_Loaded(object sender, RoutedEventArgs e)
        {
            LibraryUtility.IsEnableUpMove = isEnable => this.bt_up.IsEnabled = isEnable;
            LibraryUtility.IsignstockLink = isEnable => this.bt_isignstock.IsEnabled = isEnable;
            ContentsViewModel.GetInstance().NotifyClipartsFolderState();
            ContentsViewModel.GetInstance().SetSelctedTab(this.tab_library.SelectedIndex);
        }

        private void tab_library_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The lists inside raise SelectionChanged too; only the tab's own change counts.
            TabControl tab = sender as TabControl;
            if (e.OriginalSource != tab)
            {
                return;
            }
            ContentsViewModel.GetInstance().SetSelctedTab(tab.SelectedIndex);
        }

        /// <summary>
        /// The item under the pointer, or null over the list's free space and scroll bar.
        /// </summary>
        private static ContentsInfo ItemAt(object list, MouseEventArgs e)
        {
            var container = ItemsControl.ContainerFromElement(list as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            return (container == null) ? null : container.Content as ContentsInfo;
        }

        private void Contents_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBox list = sender as ListBox;
            if (ItemAt(list, e) == null || list.SelectedIndex < 0)
            {
                return;
            }
            ContentsViewModel.GetInstance().ContentsViewDoubleClick(list.SelectedIndex);
        }

        private void Contents_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(null);
            _dragInfo = ItemAt(sender, e);
        }

        private void Contents_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Folders are opened, not placed.
            if (e.LeftButton != MouseButtonState.Pressed || _dragInfo == null || _dragInfo.Type == ContentsTypeEnum.Folder)
            {
                return;
            }
            Vector moved = e.GetPosition(null) - _dragStart;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            string path = _dragInfo.EntityPath;
            _dragInfo = null;
            DragDrop.DoDragDrop(sender as DependencyObject, new DataObject(DataFormats.FileDrop, new[] { path }), DragDropEffects.Copy);
        }

        /// <summary>
        /// The folder shown is left for the one that holds it.
        /// </summary>
        private void bt_up_Click(object sender, RoutedEventArgs e)
        {
            ContentsViewModel contents = ContentsViewModel.GetInstance();
            contents.UpMoveContentsFolder(new ContentsInfo { Type = ContentsTypeEnum.Folder, EntityPath = contents.CurrentClipartsEntityPath });
        }

        private void bt_isignstock_Click(object sender, RoutedEventArgs e)
        {
            LibraryUtility.IsignstockLinker();
        }
    }
}
