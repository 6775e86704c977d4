/*
 * Binds the Delete application command to the design canvas. CanExecute is false while a curve or
 * graphic is being drawn; otherwise it is true whenever at least one element is selected. Each
 * check also enables or disables the Delete menu item to match. Execute stops the click-wait
 * timer, takes an undo snapshot, and removes the selected XML elements from the design document.
 * It then rebuilds the object manager tree, commits the undo step, raises change notifications for
 * ShapesDocument and GroupDocument, and resets the context bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.Thumbs;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Commands.DesignCommands
{
    public class DesignDeleteCommand : ExecutorCommand
    {
        public DesignDeleteCommand() : base(ApplicationCommands.Delete) { }

        public override void OnCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            Boolean canexecute = false;

            // A drawing in progress overrides the selection, so Delete stays disabled even if
            // something is selected.
            if (DrawCurvePanel.Instance.Drawing
                  || DrawGraphicThumb.Instance.Drawing)
            {
                e.CanExecute = canexecute;
                MenuItemUtility.EnableMenuItemDelete(canexecute);
                return;
            }

            if (MasterDesignViewModel.GetInstance().SelectedDocument.Count > 0)
            {
                canexecute = true;
            }
            e.CanExecute = canexecute;
            MenuItemUtility.EnableMenuItemDelete(canexecute);
        }
       
        public override void OnExecute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ExecuteDelete();
        }
        /// <summary>
        /// Public and static so other code can delete the selection without going through the
        /// routed command. An empty selection returns before anything is recorded.
        /// </summary>
        public static void ExecuteDelete()
        {
            if (MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1)
            {
                return;
            }
            ClickWaitTimerUtility.Stop();
            // The snapshot must come before DeleteObject and be paired with TransitionUndoRedoList
            // afterwards, so the deletion becomes one undo step.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            DeleteObject();
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            MasterDesignDataModel.GetInstance().SendPropertyChanged(new string[] { "ShapesDocument", "GroupDocument" });
            MasterDesignViewModel.GetInstance().SelectContextBar("");
        }

        public static void DeleteObject()
        {
            MasterDesignDataModel model = MasterDesignDataModel.GetInstance();
            // The selection is copied first, so the removal loop walks a separate list rather than
            // SelectedDocument, which is cleared afterwards.
            List<XElement> ISelecteditem = new List<XElement>();
           
            foreach (XElement item in MasterDesignViewModel.GetInstance().SelectedDocument)
            {               
                ISelecteditem.Add(item);
            }
            foreach (XElement item in ISelecteditem)
            {
                // Selected elements that are no longer in the design document are skipped.
                if (model.DesignDocument.Contains(item))
                {
                    model.DesignDocument.Remove(item);
                }
            }
            MasterDesignViewModel.GetInstance().SelectedDocument.Clear();
            ISelecteditem.Clear();
            // The object manager tree is rebuilt from the document that remains, so deleted
            // elements disappear from the panel.
            model.ObjectManagerViewModel.Update(model.DesignID, model.DesignDocument);
        }
    }
}
