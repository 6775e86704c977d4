/*
 * Copies the nodes selected in the object manager and is bound to Ctrl+C. The routed path goes
 * straight to Execute, which delegates to the view model's CopyNode. The ICommand CanExecute
 * refuses when nothing is selected or when any selected node has a State below 2.
 */
using System;
using System.Linq;
using System.Windows.Input;
using SDK = GalvaVan;
using DataPool;
using DataPool.Project;
using Utils = GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Common;
using System.Collections.Generic;
using GalvaVan.Thumbs;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    /// <summary>
    /// [コピー] メニュークラス。
    /// </summary>
    public class ObjectManagerCopyCommand : SDK.Commands.ExecutorCommand, ICommand
    {
        public ObjectManagerCopyCommand() : base(Key.C, ModifierKeys.Control)
        {
        }

        /// <summary>
        /// 常にTrueを返却
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The routed check is left to the base class, and the ICommand CanExecute below is not
            // consulted here.
            base.OnCanExecute(sender, e);
        }

        /// <summary>
        /// 実行対象のメソッド
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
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
            List<DesignObjectTreeNode> nodes = MasterDesignDataModel.GetInstance().ObjectManagerViewModel.SelectedNode;
            int count = nodes.Count();

            if (count < 1)
            {
                return false;
            }

            // A single selected node with a State under 2 blocks the whole selection from being
            // copied. For example, states {2, 3, 1} give false because 1 is below 2.
            IEnumerable<DesignObjectTreeNode> hiddenNodes = nodes.Where(x => 2 > x.State);

            if (0 < hiddenNodes.Count())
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
            // Copying is done entirely by the view model's CopyNode, and the selection is not
            // passed in.
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.CopyNode();
        }
    }
}
