using System;
using System.Windows.Input;

namespace GalvaVan.Commands.ProcessCommands
{
    /// <summary>
    /// A command that runs the action it is given, when the predicate allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            if (_execute != null) _execute(parameter);
        }
    }

    /// <summary>
    /// Saves the print-and-cut settings.
    /// </summary>
    public class SaveSettingsCommand : RelayCommand
    {
        public SaveSettingsCommand(Action<object> execute, Func<object, bool> canExecute) : base(execute, canExecute) { }
    }

    /// <summary>
    /// Reads the design area into the print-and-cut settings.
    /// </summary>
    public class GetDesignAreaCommand : RelayCommand
    {
        public GetDesignAreaCommand(Action<object> execute, Func<object, bool> canExecute) : base(execute, canExecute) { }
    }
}
