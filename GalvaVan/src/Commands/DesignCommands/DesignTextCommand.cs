/*
 * Either starts drawing a new text or puts an existing text into edit mode. The caller first sets
 * the write-only inputs: TypeName and PropertyId pick an existing shape, while ItemControl, Curve
 * and LeftTop place a new text. When TypeName is TextGraphic and a shape with that PropertyId
 * exists, OnExecute goes to TransitEditMode. Otherwise it builds a text XML, adds it to the design
 * document, registers it as a design object and selects it. The ICommand CanExecute member reports
 * false and Execute does nothing.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using GalvaVan.GraphicTool;

namespace GalvaVan.Commands.DesignCommands
{
    public class DesignTextCommand : ExecutorCommand ,ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// This field is static, so all instances share it; it holds the last text put into edit
        /// mode by TransitEditMode.
        /// </summary>
        public static TextGraphic LastSelectText;

        public UIElement ItemControl { private get; set; }

        public XElement Curve { private get; set; }

        public Point LeftTop { private get; set; }

        public int PropertyId { private get; set; }

        public string TypeName { private get; set; }

        public DesignTextCommand()
        {
            _name = "DrawText";         
        }

        public bool CanExecute(object parameter)
        {

            return false;
        }

        public void Execute(object parameter)
        {
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            SelectorUtility.Instance.UnSelectedAllItems();

            //SelectedShpae是编辑模式
            if (this.TypeName == "TextGraphic" && (from y in MasterDesignDataModel.GetInstance().ShapesDocument where
                   XElementUtility.XParserInt(y, "PropertyId") == PropertyId select y).Count() > 0)
            {
                MasterDesignViewModel.GetInstance().SelectedDocument.Clear();
                TransitEditMode();
                return;
            }

            MasterDesignDataModel.GetInstance().DeterminateUndoRedoList();
            
            MasterDesignViewModel.GetInstance().SelectedDocument.Clear();
            DesignCommandsGovernor.Instance.SetPublishedCommand("DrawText");
            Point pnt;

            // Without a curve, the text starts at the mouse position relative to ItemControl; with
            // a curve, it starts at LeftTop.
            if (this.Curve == null)
            {
                pnt = Mouse.GetPosition(this.ItemControl);
            }
            else
            {
                pnt = LeftTop;
            }
            int propertyId = 0;
            // GraphicTextTool sets propertyId to the new text's id, and that id is then used to
            // register the design object node.
            XElement textXml = GraphicTextTool.CreateXElement(pnt, new Point(), Curve, out propertyId);
            MasterDesignDataModel.GetInstance().DesignDocument.Add(textXml);

            MasterDesignDataModel.GetInstance().AddDesignObjectNode(propertyId, 3, "Text", "TextGraphic");

            MasterDesignViewModel.GetInstance().AddSelectedDocument(textXml);
            // The new text gets the text context bar, where its font, size and style are set.
            MasterDesignViewModel.GetInstance().SelectContextBar(textXml);
        }

        //如果已经画出了text，当鼠标对准text时，使其变而哦小亲编辑状态
        private void TransitEditMode()
        {
            // First finds a match here because OnExecute calls this only after finding at least
            // one shape with PropertyId.
            XElement xml = (from y in MasterDesignDataModel.GetInstance().ShapesDocument
                            where XElementUtility.XParserInt(y, "PropertyId") == PropertyId
                            select y).First();

            if (xml.Name.LocalName == "TextGraphic")
            {
                MasterDesignViewModel.GetInstance().AddSelectedDocument(xml);
                SelectorUtility.Instance.StayGraphicItems(xml);

                XAttribute decorateXml = xml.Attribute("IsDecorate");
                XAttribute editDecorateXml = xml.Attribute("IsEditDecorate");
                // IsDecorate is set to true while the item is staged and is set back to false
                // before edit mode starts.
                XElementUtility.SetAttribute(decorateXml, true);

                // When no graphic item has been staged, the method stops before edit mode.
                if (SelectorUtility.Instance.GraphicItems.Count<1)
                {
                    return;
                }

                // The first staged item is taken as the text and kept in LastSelectText before the
                // staging and the selection are cleared.
                TextGraphic text = SelectorUtility.Instance.GraphicItems[0] as TextGraphic;
                LastSelectText = text;

                SelectorUtility.Instance.ClearGraphicItems();
                SelectorUtility.Instance.UnSelectedAllItems();
                XElementUtility.SetAttribute(decorateXml, false);
                // Edit mode starts at the mouse position relative to the text, and the context bar
                // is chosen from the text's own XML.
                TextGraphic.EditMode(text, Mouse.GetPosition(text));
                MasterDesignViewModel.GetInstance().SelectContextBar(text.DataContext as XElement);

                TextGraphic.EditMode(text, Mouse.GetPosition(text));
                // Marks the text's XML as edit-decorated once it is in edit mode.
                XElementUtility.SetXElementIsEditDecorate(text.DataContext as XElement, true);
                
            }
        }
    }
}
