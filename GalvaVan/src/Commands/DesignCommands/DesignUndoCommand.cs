/*
 * Binds the WPF Undo routed command to the design model's undo list. The command is enabled only
 * while nothing is being drawn and the list is non-empty, and every check sets the Undo menu item
 * to match.
 */
using System.Windows.Input;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using GalvaVan.Thumbs;

namespace GalvaVan.Commands.DesignCommands
{
    class DesignUndoCommand : ExecutorCommand
    {
        public DesignUndoCommand()
            : base(ApplicationCommands.Undo)
        {
        }

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
			bool enabled = false;

			// While a curve or graphic is being drawn, undo is disabled whatever the list holds.
			if (DrawCurvePanel.Instance.Drawing || DrawGraphicThumb.Instance.Drawing)
			{
				e.CanExecute = enabled;
				MenuItemUtility.EnableMenuItemUndo(enabled);
				return;
			}

			if (MasterDesignDataModel.GetInstance().GetUndoListCount() > 0)
				enabled = true;

			e.CanExecute = enabled;
			MenuItemUtility.EnableMenuItemUndo(enabled);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteUndo();
        }

        /// <summary>
        /// Static, so it can run without a command instance.
        /// </summary>
        public static void ExecuteUndo()
        {
            MasterDesignDataModel.GetInstance().Undo();
        }
    }
}
