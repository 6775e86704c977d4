/*
 * Inserts a new anchor point into the single selected curve graphic, at the candidate anchor
 * marked with a TargetPoint child. CanExecute is re-evaluated whenever the shared selected-anchor
 * list changes. Execute saves the prior document state, inserts the anchor, clears the anchor
 * selection, redraws the graphic and then records the undo step.
 */
using System;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using System.Windows;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
	internal class AnchorInsertCommand : ICommand
	{
		private XElement _target;
		public AnchorInsertCommand()
		{
			// The anchor list is static and shared, so a change to it from any curve raises
			// CanExecuteChanged here.
			CurveGraphic.SelectAnchorList.CollectionChanged += SelectAnchorList_CollectionChanged;
		}

		private void SelectAnchorList_CollectionChanged(
			object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			EventHandler handler = CanExecuteChanged;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		#region ICommand メンバ

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			bool result = false;
			// Enabled only with exactly one selected graphic whose element is named CurveGraphic
			// and which has an anchor carrying a TargetPoint child.
			if (SelectorUtility.Instance.SelectedItems.Count != 1) return result;
			Graphic.Graphic g = SelectorUtility.Instance.SelectedItems[0];
			if (false == AnchorPointsUtility.IsCurveGraphic(g.DataContext as XElement)) return result;

			if (AnchorPointsUtility.GetTargetAnchor(g as CurveGraphic) != null) result = true;
			return result;
		}

		public void Execute(object parameter)
		{
			CurveGraphic graphic = SelectorUtility.Instance.SelectedItems[0] as CurveGraphic;
			if (graphic == null)
			{
				MessageBox.Show("AnchorInsertCommand::Excute()\nAnchor is not Selected!\n");
				return;
			}
			_target = AnchorPointsUtility.GetTargetAnchor(graphic);
			if (_target == null) return;
			MasterDesignDataModel manager = MasterDesignDataModel.GetInstance();
			// SetPreviousDocument runs before the edit and TransitionUndoRedoList only after the
			// redraw, so the two calls bracket the whole change.
			manager.SetPreviousDocument();
			AnchorPointsUtility.InsertAnchorPoint(_target, graphic);
			_target = null;
			CurveGraphic.SelectAnchorList.Clear();
			AnchorPointsUtility.UpdateGraphic(graphic);
			manager.TransitionUndoRedoList();
		}
		#endregion
	}
}
