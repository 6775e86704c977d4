using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.IO.Compression;

namespace GalvaVan.Commands.ProjectCommands
{
    public class ProjectImportCommand : ExecutorCommand
    {
        public ProjectImportCommand ( ) : base ( )
        {
            _name = "Import";
        }

        public override void OnCanExecute ( object sender, CanExecuteRoutedEventArgs e )
        {
            // Always false, so the command stays disabled and command routing never reaches
            // OnExecute.
            e.CanExecute = false;
        }

        public override void OnExecute ( object sender, ExecutedRoutedEventArgs e )
        {

        }
    }
}
