/*
 * Holds static graphic toolbar hooks: a callback that listeners assign and NotifyUpdateStates
 * raises, and a color undo/redo step.
 */
using System;
using System.Linq;
using GalvaVan.ViewModel;

namespace GalvaVan.Utilities
{
	public static class GraphicToolbarUtility
	{
		public static Action UpdateStates;


		public static void NotifyUpdateStates()
		{
			// With no callback assigned, the notification does nothing.
			if(UpdateStates != null)
			{
				UpdateStates();
			}
		}


		/// <summary>
		/// カラーUndo/Redoを行う
		/// </summary>
		public static void SetColorUndoRedo()
		{
			var selectedItems = MasterDesignViewModel.GetInstance().SelectedDocument.Where(x => XElementUtility.IsVectorGraphic(x));

			// When no selected item is a vector graphic, the method returns without changing the
			// undo/redo list.
			if(selectedItems.Count() < 1)
			{
				return;
			}

			MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();
		}
	}
}
