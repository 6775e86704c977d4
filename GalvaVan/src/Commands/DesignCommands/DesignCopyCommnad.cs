/*
 * Provides the design view's Copy command. It is enabled only when neither drawing tool is active
 * and at least one design element is selected. It places deep copies of the selected XML elements
 * on the clipboard as a single XML text, with their decoration flags turned off.
 */
using System.Linq;
using System.Xml.Linq;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Windows;
using System.Windows.Input;
using GalvaVan.Thumbs;

namespace GalvaVan.Commands.DesignCommands
{
    internal class DesignCopyCommnad : ExecutorCommand
    {
        public DesignCopyCommnad() : base( ApplicationCommands.Copy )
        {

        }
        public override void OnCanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            bool enableFlag = false;
            // While either drawing tool is active, Copy is off even when there is a selection, and
            // the menu item is disabled to match.
            if( DrawCurvePanel.Instance.Drawing || DrawGraphicThumb.Instance.Drawing ) {
                e.CanExecute = enableFlag;
                MenuItemUtility.EnableMenuItemCopy( enableFlag );
                return;
            }

            if( MasterDesignViewModel.GetInstance().SelectedDocument.Count > 0 ) {
                enableFlag = true;
            }

            e.CanExecute = enableFlag;
            MenuItemUtility.EnableMenuItemCopy( enableFlag );
        }

        public override void OnExecute( object sender, ExecutedRoutedEventArgs e )
        {
            ExecuteCopy();
        }

        /// <summary>
        /// Checks the selection itself rather than relying on OnCanExecute, and returns with the
        /// clipboard untouched when nothing is selected.
        /// </summary>
        public static void ExecuteCopy()
        {
            if( MasterDesignViewModel.GetInstance().SelectedDocument.Count < 1 ) {
                return;
            }

            MasterDesignViewModel viewModel = MasterDesignViewModel.GetInstance();
            // All copies sit under one root element, so several selected elements become one
            // well-formed XML text.
            XElement topXml = new XElement( "R-Wroks_Document" );
            XElement tempXml;
            foreach( XElement xml in viewModel.SelectedDocument ) {
                // new XElement(xml) makes a deep copy, so clearing the decoration flags touches
                // only the clipboard copy and the selected elements keep their selection look.
                tempXml = new XElement( xml );
                XElementUtility.SetXElementIsDecorate( tempXml, false );
                XElementUtility.SetXElementIsEditDecorate( tempXml, false );
                topXml.Add( tempXml );
            }

            Clipboard.Clear();
            Clipboard.SetText( topXml.ToString() );
        }
    }
}
