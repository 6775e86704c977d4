/*
 * Polygon drawing command. Executing it only publishes the name DrawPolygon to the commands
 * governor. CreateXElement hands the start point and area to GraphicPolygonTool to build the
 * shape's XML.
 */
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.GraphicTool;

namespace GalvaVan.Commands.DesignCommands
{
    internal class DesignPolygonCommand : ExecutorCommand, IGraphicCommand
    {
        public DesignPolygonCommand() : base() { this._name = "DrawPolygon"; }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e) {
            DesignCommandsGovernor.Instance.SetPublishedCommand(this._name);
        }

        public XElement CreateXElement(Point pnt, Point area) {
            return GraphicPolygonTool.CreateXElement(pnt, area);
        }
    }
}
