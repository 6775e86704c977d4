using System;
using GalvaVan.ViewModel;
using System.Windows.Input;
using GalvaVan.Dictionary;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    /// <summary>
    /// Sends the selected shape one step backward through the overlap action registered for BACK.
    /// </summary>
    public class ObjectManagerMoveBackCommand : ICommand
    {
        public ObjectManagerMoveBackCommand() { }

        #region ICommand メンバ

        /// <summary>
        /// Always enabled, so CanExecuteChanged is never raised.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            ObjectManagerExcuteOverlapDictionary.Instance[OverlapMoveType.BACK].Invoke();
        }

        #endregion
    }
}
