/*
 * Implements Cut for the design view. The selected elements are written as XML text, under one new
 * root element, to the clipboard and then removed from the design document. OnCanExecute enables
 * the command, and the Cut menu item through MenuItemUtility, only when nothing is being drawn and
 * the selection is not empty. ExecuteCut is public and static, so it can run without the routed
 * command. It places the change between SetPreviousDocument and TransitionUndoRedoList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using System.Windows;
using GalvaVan.Thumbs;

namespace GalvaVan.Commands.DesignCommands
{
    class DesignCutCommand : ExecutorCommand
    {
        public DesignCutCommand()
            : base(ApplicationCommands.Cut)
        { }

        #region ExecutorCommand overriride

        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // 選択されているアイテムがない場合は実行できない
			Boolean isExecute = false;
			// 曲線が書いている間と作図中は実行できない
			if (DrawCurvePanel.Instance.Drawing || DrawGraphicThumb.Instance.Drawing)
			{
				// The menu item is set on every path, so it stays in step with e.CanExecute.
				e.CanExecute = isExecute;
				MenuItemUtility.EnableMenuItemCut(isExecute);
				return;
			}
			if (MasterDesignViewModel.GetInstance().SelectedDocument.Count > 0)
			{
				isExecute = true;
			}

			e.CanExecute = isExecute;
			MenuItemUtility.EnableMenuItemCut(isExecute);
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteCut();
        }

        #endregion ExecutorCommand overriride

        /// <summary>
        /// 切り取りコマンドを実行(static)
        /// </summary>
        public static void ExecuteCut()
        {
			// An empty selection returns before the undo snapshot is taken.
			if (MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1) return;	

            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            //カットしたものをクリップボードに格納する(複数選択時は同グループとなるので一緒に格納)
            //ShapeDocumentから切り取るのは一つずつ行う、クリップボードに保存する物は一つにまとめて行わないといけない。
            List<XElement> copyElements = new List<XElement>();
            // The selection is copied into a list before anything is modified, so the loops below
            // walk a fixed set.
            foreach (XElement copyElement in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                copyElements.Add(copyElement);
            }

            XElement xRoot = new XElement("R-Wroks_Document");
			foreach (XElement copyElement in copyElements)
			{
				//選択系のプロパティを解除する
				copyElement.SetXElementIsDecorate(false);
				copyElement.SetXElementIsEditDecorate(false);
				// XContainer.Add copies an element that already has a parent, so the originals
				// stay in the document for the removal loop.
				xRoot.Add(copyElement);
			}
			Clipboard.Clear();
			// The whole root goes to the clipboard as one text entry, replacing whatever Clear
			// removed.
			Clipboard.SetText(xRoot.ToString());

            foreach (XElement copyElement in copyElements)
            {
                // Only elements found in ShapesDocument are removed, and they are removed from
                // DesignDocument.
                if (MasterDesignDataModel.GetInstance().ShapesDocument.Contains(copyElement))
                {
                    //削除
                    MasterDesignDataModel.GetInstance().DesignDocument.Remove(copyElement);
                }
            }

            // The selection is emptied because its elements are no longer in the document.
            MasterDesignViewModel.GetInstance().SelectedDocument.Clear();
            // The object tree drops the cut shapes, as after a delete.
            MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);

            //Undo/Redo履歴の格納
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
            //一応削除しておく
            copyElements.Clear();
        }
    }
}
