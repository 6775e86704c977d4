/*
 * Pastes in the object manager and is bound to Ctrl+V. As with copy, the routed path skips the
 * ICommand check and calls Execute, which delegates to the view model's PasteNode. The ICommand
 * CanExecute requires a selection that contains at least one node whose State is below 3.
 */
using System;
using System.Linq;
using System.Windows.Input;
using SDK = GalvaVan;
using DataPool;
using DataPool.Project;
using Utils = GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Collections.Generic;
using GalvaVan.Common;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    /// <summary>
    /// [ペースト] メニュークラス。
    /// </summary>
    public class ObjectManagerPasteCommand : SDK.Commands.ExecutorCommand, ICommand
    {
        public ObjectManagerPasteCommand() : base(Key.V, ModifierKeys.Control)
        {
        }

        /// <summary>
        /// 常にTrueを返却
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecute(sender, e);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Runs the paste with no parameter and no further check, so the routed CanExecute is
            // whatever the base class decides.
            this.Execute(null);
        }

        /// <summary>
        /// コマンドを実行できるかどうかを判断するメソッドです。
        /// </summary>
        /// <param name="parameter">任意のパラメータ</param>
        /// <returns>実行できる場合 true を返します。実行できない場合 false を返します。</returns>
        public bool CanExecute(object parameter)
        {
            List<DesignObjectTreeNode> nodes = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            int count = nodes.Count();

            if (count < 1)
            {
                return false;
            }

            // Unlike copy, one qualifying node is enough here. States {3, 4, 2} give true because
            // 2 is below 3, while {3, 4} give false.
            IEnumerable<DesignObjectTreeNode> hiddenNodes = nodes.Where(x => x.State < 3);

            if (hiddenNodes.Count() < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// CanExecuteの状態が変わった場合に発生します。
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// コマンドが実行したときの処理
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        public void Execute(object parameter)
        {
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.PasteNode();
        }
    }
}
