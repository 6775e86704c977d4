/*
 * Handles the standard Redo command and mirrors its enabled state onto the Redo menu item. Redo is
 * enabled only when no curve or graphic drawing is in progress and the design model holds redo
 * entries.
 */
using GalvaVan.ViewModel;
using GalvaVan.Utilities;

namespace GalvaVan.Commands.DesignCommands {
	using GalvaVan.Thumbs;
	using System.Windows;
	using System.Windows.Input;

	//リドゥのコマンド
	internal class DesignRedoCommand : ExecutorCommand {
		public DesignRedoCommand()
			: base(ApplicationCommands.Redo) {}
		
		public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e) {
			bool result = false;
			if(DrawCurvePanel.Instance.Drawing||DrawGraphicThumb.Instance.Drawing)
			{
				e.CanExecute = result;
				MenuItemUtility.EnableMenuItemRedo(result);
				return;
			}
			if(MasterDesignDataModel.GetInstance().GetRedoListCount()>0)
			{
				result = true;
			}
			
			e.CanExecute = result;
			MenuItemUtility.EnableMenuItemRedo(result);
		}

		public override void OnExecute(object sender,ExecutedRoutedEventArgs e) {
			ExecuteRedo();
		}

		/// <summary>
		/// Static, so redo can run without a command instance.
		/// </summary>
		public static void ExecuteRedo() 
    	{
			MasterDesignDataModel.GetInstance().Redo();
		}
	}
}
