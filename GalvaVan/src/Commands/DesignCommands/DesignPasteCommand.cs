/*
 * Pastes shapes from the clipboard into the open design. OnCanExecute turns Paste off while a
 * curve or graphic is being drawn; otherwise it allows Paste only when the clipboard text looks
 * like copied shapes, and it keeps the menu item in step either way. ExecutePaste first saves a
 * snapshot of the document. It parses the clipboard XML, drops the current selection, and gives
 * each pasted shape a fresh negative PropertyId before adding it to the design. It then refreshes
 * the object manager, selects the pasted shapes and picks a context bar. Any exception clears the
 * snapshot and shows a message. The tool then returns to Selection and the undo list advances.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using GalvaVan.Thumbs;
using GalvaVan.Dictionary;

namespace GalvaVan.Commands.DesignCommands
{
    class DesignPasteCommand : ExecutorCommand
    {
        public DesignPasteCommand()
            : base(ApplicationCommands.Paste)
        {
        }
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool canExecute = false;
            // While a drawing is in progress, Paste stays disabled whatever the clipboard holds,
            // and the menu item is disabled too.
            if (DrawCurvePanel.Instance.Drawing || DrawGraphicThumb.Instance.Drawing)
            {
                e.CanExecute = canExecute;
                MenuItemUtility.EnableMenuItemPaste(canExecute);
                return;
            }

            string rootText = Clipboard.GetText();
            // Only clipboard text containing the document root tag followed by a line break (CRLF
            // or LF, as the copy was written) is treated as copied shapes.
            if (IsCopiedDocument(rootText))
                canExecute = true;

            e.CanExecute = canExecute;
            MenuItemUtility.EnableMenuItemPaste(canExecute);
        }
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ExecutePaste();
        }

        /// <summary>
        /// Empty clipboard text contains neither marker, so it returns false.
        /// </summary>
        private static bool IsCopiedDocument(string text)
        {
            return text.Contains("<R-Wroks_Document>\r\n") || text.Contains("<R-Wroks_Document>\n");
        }

        public static void ExecutePaste()
        {
            string rootText = Clipboard.GetText();
            if (!IsCopiedDocument(rootText))
                return;

            // The snapshot taken here is dropped by ClearPreviousDocument if parsing fails, and it
            // is committed by TransitionUndoRedoList at the end.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            try
            {
                // Ids already in the design seed the used list, so MakeId avoids them. A shape
                // without a PropertyId attribute makes int.Parse throw, and the catch reports that
                // as a clipboard error.
                List<int> usedPropertyIds = new List<int>();
                foreach (XElement ShapesElement in MasterDesignDataModel.GetInstance().ShapesDocument)
                    usedPropertyIds.Add(int.Parse(ShapesElement.Attribute("PropertyId").Value));

                // Malformed clipboard XML throws here, before the design or the selection has been
                // touched.
                XElement inputedXElement = XElement.Parse(Clipboard.GetText());
                // The old selection loses its decoration flags before the list is cleared, so only
                // the pasted shapes end up marked.
                foreach (XElement element in MasterDesignViewModel.GetInstance().SelectedDocument)
                {
                    element.SetXElementIsDecorate(false);
                    element.SetXElementIsEditDecorate(false);
                }
                MasterDesignViewModel.GetInstance().SelectedDocument.Clear();

                foreach (XElement shapesElement in inputedXElement.Elements())
                {
                    int propertyId = PropertyIdUtility.MakeId(usedPropertyIds);
                    // Pasted shapes get fresh ids so pasting the same clipboard twice cannot
                    // duplicate PropertyIds. The id is negated like every new element's: the shape
                    // is not in the data pool yet, and saving creates its entries.
                    shapesElement.Attribute("PropertyId").SetAttribute(-propertyId);
                    // The negated id is added to the used list, so later pasted shapes avoid it.
                    usedPropertyIds.Add(-propertyId);
                    // Each pasted shape is marked as decorated so it shows as selected once it is
                    // added.
                    shapesElement.SetXElementIsDecorate(true);
                    MasterDesignDataModel.GetInstance().DesignDocument.Add(shapesElement);
                }

                //Update ObjectManager
                MasterDesignDataModel.GetInstance().ObjectManagerViewModel.Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);

                // Selection happens in a second pass, after every shape is in the design document
                // and the object manager has been updated.
                foreach (XElement ShapesElement in inputedXElement.Elements())
                    MasterDesignViewModel.GetInstance().AddSelectedDocument(ShapesElement);
                int count = MasterDesignViewModel.GetInstance().SelectedDocument.Count;
                // Returning here also skips the tool reset and the undo-list transition below.
                if (count < 1)
                    return;
                string name = "";
                // One pasted shape selects the context bar named after its element name; for
                // example, two or more shapes select the shared Multi bar.
                if (count == 1)
                    name = MasterDesignViewModel.GetInstance().SelectedDocument[0].Name.LocalName;
                else
                    if (count > 1)
                    name = GraphicContextBarDictionary.Instance.Multi;
                MasterDesignViewModel.GetInstance().SelectContextBar(name);
            }
            catch
            {
                // The snapshot is discarded so a failed paste leaves no undo step of its own.
                MasterDesignDataModel.GetInstance().ClearPreviousDocument();
                MessageBox.Show("Error No Item in ClipBoard");
            }

            // These steps run after a success and also after a caught failure.
            DesignToolUtility.SetState(DesignToolUtility.DesignToolEnum.Selection);
            DesignToolUtility.UpdateDesignToolView();
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }
    }
}
