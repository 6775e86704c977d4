/*
 * Shows a browser item as an editable name box whose DataContext must be a BrowserItemInfo.
 * Rendering records the control on that item, and focusing the box snapshots the matching project
 * or folder properties for undo. Each non-empty text change that differs from the stored name
 * renames the item through the browse page view model.
 */
using DataPool;
using DataPool.Common;
using DataPool.Project;
using GalvaVan.Collections;
using GalvaVan.ViewModel;
using System.Windows.Controls;

namespace GalvaVan.ControlLibrary
{
    /// <summary>
    /// プロジェクトID入力テキストボックスクラス
    /// </summary>
    public partial class ProjectShape_prn : UserControl
    {
        /// <summary>プロジェクトプロパティ</summary>
        private static ProjectProperties projects = DataPool.DataPool.Instance.ProjectProperties;

        /// <summary>プロジェクトフォルダープロパティ</summary>
        private static ProjectFolderProperties folders = DataPool.DataPool.Instance.ProjectFolderProperties;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProjectShape_prn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="drawingContext">変更を加える下に表示されている DrawingContext オブジェクト</param>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The item is told which control draws it on every render, not only the first.
            BrowserItemInfo info = this.DataContext as BrowserItemInfo;
            info.ItemShape = this;
        }

        /// <summary>
        /// テキストボックスの値が変化した時に呼ばれる
        /// </summary>
        private void tb_name_TextChanged(object sender, TextChangedEventArgs e)
        {
            BrowserItemInfo info = this.DataContext as BrowserItemInfo;
            // Empty text is ignored, so the name is never cleared through this box; the old name
            // stays until non-empty text is entered.
            if (this.tb_name.Text == "") { return; }
            // Comparing with the stored name skips ModifyItemName when the text is set to the name
            // it already holds.
            if (this.tb_name.Text != info.Name)
            {
                info.Name = this.tb_name.Text;
                BrowsePageViewModel vm = MainWindowViewModel.GetInstance().BrowsePageViewModel;
                vm.ModifyItemName(info);
            }
        }

        /// <summary>
        /// テキストボックスのフォーカスが当たった時に呼ばれる処理
        /// </summary>
        private void tb_name_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The snapshot is taken on focus, before any keystroke changes the name, so undo can
            // return to the pre-edit state; folders and projects keep separate property
            // collections.
            if ((this.DataContext as BrowserItemInfo).IsFolderInfo)
            {
                this.TransitionUndoRedoList<ProjectFolderProperty, ProjectFolderProperties>(folders);
            }
            else
            {
                this.TransitionUndoRedoList<ProjectProperty, ProjectProperties>(projects);
            }
        }

        /// <summary>
        /// 編集前のプロパティの写しをブラウザの元に戻す／やり直しリストへ積む
        /// </summary>
        /// <param name="properties">写しを取るプロパティ一覧</param>
        private void TransitionUndoRedoList<TProp, TProps>(TProps properties)
            where TProp : IRWorksProperty, new()
            where TProps : TorvaTroProperties<TProp>
        {
            // CopyProperties produces the snapshot that is pushed, and the constraints let one
            // method serve both collection types.
            MainWindowViewModel.GetInstance().BrowsePageViewModel.TransitionUndoRedoList(properties.CopyProperties());
        }
    }
}
