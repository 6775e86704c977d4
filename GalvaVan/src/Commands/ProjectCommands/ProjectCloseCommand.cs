/*
 * Closes the selected design tab and is bound to Ctrl+W. CanExecute refuses while a curve or
 * graphic is being drawn, and otherwise requires the main tab's selected content to be a
 * DesignPageViewModel. On its first call past the drawing check, it subscribes to the browse
 * page's selection changes so that CanExecuteChanged is raised whenever that selection changes.
 * ExecuteClose asks ProjectCloseUtility to save the project, and only when that returns true does
 * it delete the tab and refresh the browser.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;
using SDK = GalvaVan;
using DataPool;
using DataPool.Project;
using Utils = GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Collections;
using GalvaVan.Queries;
using GalvaVan.Thumbs;

namespace GalvaVan.Commands.ProjectCommands
{
    /// <summary>
    /// プロジェクトを閉じるコマンドクラス
    /// </summary>
    public class ProjectCloseCommand : SDK.Commands.ExecutorCommand, ICommand
    {
        #region フィールド

        /// <summary>
        /// 初期化済みのフラグ
        /// </summary>
        private bool _isLoad;

        #endregion

        #region コンストラクタ.

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ProjectCloseCommand()
            : base(Key.W, ModifierKeys.Control)
        {
            _isLoad = false;
        }

        #endregion

        #region イベントメソッド

        /// <summary>
        /// Forwards every change to the browse page's selected items as CanExecuteChanged.
        /// Returning on null skips raising the event when no handler is attached.
        /// </summary>
        private void SelectionProject_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //- - - - - - - - - - - - - - - - - - - - - - - - - -
            // イベント発行
            //- - - - - - - - - - - - - - - - - - - - - - - - - -
            if (CanExecuteChanged == null)
            {
                return;
            }

            CanExecuteChanged(this, EventArgs.Empty);
        }

        #endregion

        #region ICommandメンバ

        /// <summary>
        /// C コマンド実行可能
        /// </summary>
        /// param name="sender">送信オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
            // The routed result is taken from the ICommand CanExecute, overriding whatever the
            // base set, so the drawing and tab checks also apply to the Ctrl+W path.
            e.CanExecute = CanExecute(null);
        }

        /// <summary>
        /// C コマンド
        /// </summary>
        /// <param name="sender">送信オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Execute(null);
        }

        /// <summary>
        /// コマンドを実行できるかどうかを判断するメソッドです。
        /// </summary>
        /// <param name="parameter">任意のパラメータ</param>
        /// <returns>実行できる場合 true を返します。実行できない場合 false を返します。</returns>
        public bool CanExecute(object parameter)
        {
            if (SDK.Thumbs.DrawCurvePanel.Instance.Drawing || SDK.Thumbs.DrawGraphicThumb.Instance.Drawing)
            {
                // Because this returns before the subscription block, the selection handler is not
                // attached until a call made while nothing is being drawn.
                return false;
            }

            //- - - - - - - - - - - - - - - - - - - - - - - - - -
            // イベント登録
            //- - - - - - - - - - - - - - - - - - - - - - - - - -
            if (!_isLoad)
            {
                ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.SelectedItems.CollectionChanged +=SelectionProject_CollectionChanged;
                // The flag keeps the handler from being attached again on later calls. It is never
                // reset, so the subscription lasts for the command's lifetime.
                _isLoad = true;
            }

            bool result = false;

            // デザインの設定
            DesignPageViewModel selectedDesignPageViewModel = ViewModel.MainWindowViewModel.GetInstance().MainTab.SelectedContent as DesignPageViewModel;
            // Closing needs a design tab as the selected tab; that tab is the one closed.
            if (selectedDesignPageViewModel != null)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// CanExecuteの状態が変わった場合に発生します。
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// コマンドを実行する際に呼び出されるメソッドです。
        /// </summary>
        /// <param name="parameter">任意のパラメータ</param>
        public void Execute(object parameter)
        {
            ExecuteClose();
        }

        #endregion

        /// <summary>
        /// 閉じる処理を実行する
        /// </summary>
        public static void ExecuteClose()
        {
            // The design tab to close is the selected tab; the browse tab closes nothing.
            MainWindowViewModel mainWindow = ViewModel.MainWindowViewModel.GetInstance();
            var designVM = mainWindow.MainTab.SelectedContent as DesignPageViewModel;

            if (designVM == null)
            {
                // Also guards direct calls to this static method, which do not pass through
                // CanExecute.
                return;
            }

            // プロジェクトの保存
            if (Utils.ProjectCloseUtility.SaveProject(designVM))
            {
                // プロジェクトを開いているタブを閉じる
                MainWindowViewModel.GetInstance().DeleteTabPage(designVM);

                // ブラウザを更新する
                ViewModel.MainWindowViewModel.GetInstance().BrowsePageViewModel.UpdateBrowser(); }
        }
    }
}
