/*
 * Raises a view's zoom by a fixed step and clamps it at the upper limit. The command is always
 * executable, and it receives its target as an IZoomValue parameter.
 */
using System;
using System.Windows.Input;
using SDK = GalvaVan;
using DataPool;
using DataPool.Project;
using Utils = GalvaVan.Utilities;

namespace GalvaVan.Commands.MultipurposeViewerCommands
{
    public class ZoomInCommand : ICommand
    {
        #region メソッド

        /// <summary>
        /// コマンドを実行できるかどうかを判断するメソッドです。
        /// </summary>
        /// <param name="parameter">任意のパラメータ</param>
        /// <returns>実行できる場合 true を返します。実行できない場合 false を返します。</returns>
        public bool CanExecute(object parameter)
        {
            return true;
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
            var model = parameter as ViewModel.IZoomValue;

            // これ以上ズームインできない
            if ((model.Zoom + Utils.FitCalculateUtility.INCREMENT) > Utils.FitCalculateUtility.MAX)
            {
                // A step that would overshoot is clamped. If Zoom sits half an INCREMENT below
                // MAX, adding a full step would exceed MAX, so Zoom is set to exactly MAX instead.
                model.Zoom = Utils.FitCalculateUtility.MAX;
                return;
            }

            model.Zoom += Utils.FitCalculateUtility.INCREMENT;
        }

        #endregion
    }
}
