using GalvaVan.Dictionary;
using System;
using System.Windows.Input;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    /// <summary>
    /// A collection of commands related to object manager context menu.
    /// （オブジェクトマネージャーのコンテキストメニュー関連のコマンド集）
    /// </summary>
    public class ObjectManagerBringBackCommand : ICommand
    {

        #region イベント ###################################################################################
		
		public bool CanExecute(Object parameter)
		{	
            return true;
        }
        /// <summary>
        /// CanExecute always returns true, so this event is never raised.
        /// </summary>
        public event EventHandler CanExecuteChanged;

		public void Execute(Object parameter)
		{	
            // The BRINGBACK entry of the overlap dictionary selects the bring-back action; the command
            // parameter is not used.
            ObjectManagerExcuteOverlapDictionary.Instance[ OverlapMoveType.BRINGBACK ]();
        }

        #endregion
    }
}
