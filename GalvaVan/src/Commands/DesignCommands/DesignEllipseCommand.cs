using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.GraphicTool;

namespace GalvaVan.Commands.DesignCommands
{
    /// <summary>
    /// Publishes the draw-ellipse tool; the ellipse XML is built later from the drag point and
    /// area.
    /// </summary>
    class DesignEllipseCommand : ExecutorCommand, IGraphicCommand
    {
        public DesignEllipseCommand()
        {
            _name = "DrawEllipse";
        }

        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only arms the tool; no shape is created at this point.
            DesignCommandsGovernor.Instance.SetPublishedCommand("DrawEllipse");
        }

        public XElement CreateXElement(Point pnt, Point area)
        {
            return GraphicEllipseTool.CreateXElement(pnt, area);
        }
    }
}
