/*
 * Rectangle drawing command named DrawRect. Executing it only publishes DrawRect to
 * DesignCommandsGovernor as the current command. CreateXElement passes a point and an area to
 * GraphicRectangleTool, which builds the rectangle's XML.
 */
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.GraphicTool;
using GalvaVan.ViewModel;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using System.Windows.Controls;

namespace GalvaVan.Commands.DesignCommands
{
    class DesignRectangleCommand : ExecutorCommand, IGraphicCommand
    {
        public DesignRectangleCommand()
        {
            _name = "DrawRect";
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            DesignCommandsGovernor.Instance.SetPublishedCommand("DrawRect");
        }

        public XElement CreateXElement(Point pnt, Point area)
        {
            return GraphicRectangleTool.CreateXElement(pnt, area);
        }
    }
}
