/*
 * Builds the XML element for a new star from the point where it is drawn and its size, taking line
 * and fill defaults from the app settings. It registers a design node for the star under the same
 * id before returning the element, and adds the element to no document itself.
 */
using GalvaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace GalvaVan.GraphicTool
{
    class GraphicStarTool
    {
        public static XElement CreateXElement(Point pnt, Point area)
        {
            // The one id is used both for the PropertyId attribute and for the node registered
            // below.
            int id = GraphicToolInnerUtility.MakeId();
            var setting = DataPool.DataPool.Instance.AppSetting;
            // X of pnt becomes Left and Y becomes Top, and area gives Width and Height: pnt
            // (10,20) with area (100,80) yields Left 10, Top 20, Width 100, Height 80.
            // ConvexVertexCount 5 is the value StarContextBar later reads into its spokes box.
            var Star = new XElement("StarGraphic",
                    new XAttribute("PropertyId", id),
                    new XAttribute("Name", "Star"),
                    new XAttribute("GraphicTypeName", "StarGraphic"),
                    new XAttribute("Top", pnt.Y),
                    new XAttribute("Left", pnt.X),
                    new XAttribute("Center", "0,0"),
                    new XAttribute("Width", area.X),
                    new XAttribute("Height", area.Y),
                    new XAttribute("ScaleX", 1.0),
                    new XAttribute("ScaleY", 1.0),
                    new XAttribute("RotateAngle", 0.0),
                    new XAttribute("SkewAngle", 0.0),
                    new XAttribute("IsLocked", false),
                    new XAttribute("IsVisible", true),
                    new XAttribute("Opacity", 1.0),
                    new XAttribute("IsKeepAspect", true),
                    new XAttribute("IsHorizontalMirror", false),
                    new XAttribute("IsVerticalMirror", true),
                    new XAttribute("ConvexVertexCount", 5),
                    new XAttribute("TwistAngle", "0.0"),
                    new XAttribute("ConcaveDepth", "0.5,0.5"),
                    new XAttribute("IsEdge", setting.DefaultLineEdge),
                    new XAttribute("EdgeLineType", "SolidLine"),
                    new XAttribute("EdgeWidth", 1.0),
                    new XAttribute("FillType", setting.DefaultFillType),
                    Utilities.XElementUtility.CreateSolidColorXElement("EdgeColors", setting.GetDefaultLineColor()),
                    Utilities.XElementUtility.CreateSolidColorXElement("SolidFillColors", setting.GetDefaultSolidFillColor()),
                    Utilities.XElementUtility.CreateGradationXElement("Gradations", setting.GetDefaultGradation()),
                    new XAttribute("IsDecorate", false),
                    new XAttribute("IsEditDecorate", false));

            MasterDesignDataModel.GetInstance().AddDesignObjectNode(id, 3, "Star", "StarGraphic");
            return Star;
        }
    }
}
