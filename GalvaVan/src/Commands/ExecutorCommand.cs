/*
 * Base for commands that pair a RoutedCommand with handlers supplied by subclasses. Constructors
 * either create a RoutedCommand, wrap an existing one and copy its name, or create one and store a
 * key with modifiers.
 */
using System.Windows.Input;

namespace GalvaVan.Commands {
	abstract public class ExecutorCommand {
		protected RoutedCommand _routedCommand;
		protected string _name;

		//Key保持用
		private Key _key;
		protected ModifierKeys _modifierKey;
		
		public abstract void OnExecute(object sender, ExecutedRoutedEventArgs e);

		protected ExecutorCommand() {
			_routedCommand = new RoutedCommand();
		}

		protected ExecutorCommand(RoutedCommand commnad) {
			_routedCommand = commnad;
			_name = commnad.Name;
		}

		protected ExecutorCommand(Key key,ModifierKeys modifierKey) {
			_routedCommand = new RoutedCommand();
			_key = key;
			_modifierKey = modifierKey;
		}

#region Property
		public RoutedCommand Command { get { return _routedCommand; } }
		public string Name { get { return _name; } set { _name = value; } }
		/// <summary>
		/// Default handler enables the command and marks the event handled.
		/// </summary>
		public virtual void OnCanExecute(object sender,CanExecuteRoutedEventArgs e) {
			e.CanExecute = true;
			e.Handled = true;
		}

		public Key Key { get { return _key; } }
		public ModifierKeys ModifierKeys { get { return _modifierKey; } }
#endregion
	}
}
