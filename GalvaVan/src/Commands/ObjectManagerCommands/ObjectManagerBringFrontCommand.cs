using System;
using System.Windows.Input;
using GalvaVan.Dictionary;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    /// <summary>
    /// Brings the selected shape to the very front through the overlap action registered for
    /// BRINGFRONT.
    /// </summary>
    public class ObjectManagerBringFrontCommand : ICommand
    {
        public ObjectManagerBringFrontCommand() { }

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
            ObjectManagerExcuteOverlapDictionary.Instance[OverlapMoveType.BRINGFRONT].Invoke();
        }

        #endregion
    }
}
