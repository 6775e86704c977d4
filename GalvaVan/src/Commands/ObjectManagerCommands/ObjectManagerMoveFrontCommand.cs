/*
 * Runs the action registered under OverlapMoveType.FRONT in ObjectManagerExcuteOverlapDictionary.
 * CanExecute always returns true, and this class never raises CanExecuteChanged.
 */
using System;
using System.Windows.Input;
using GalvaVan.ViewModel;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;

namespace GalvaVan.Commands.ObjectManagerCommands
{
    public class ObjectManagerMoveFrontCommand : ICommand
    {
        public event System.EventHandler CanExecuteChanged {
			add { this.event_CanExecuteChanged += value; }
			remove { this.event_CanExecuteChanged -= value; }
		}
		private EventHandler event_CanExecuteChanged;

        public ObjectManagerMoveFrontCommand()
        {
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ObjectManagerExcuteOverlapDictionary.Instance[OverlapMoveType.FRONT]();
        }
    }
}
