/*
 * Builds the XML element of a new regular polygon at a given top-left with a given box size and
 * registers a design object node for it under the same id. The id comes from
 * GraphicToolInnerUtility.MakeId, so it is negative until saving gives it a real one. Edge and
 * fill values come from the application's default settings, and the other attributes start at
 * fixed values. The element is returned to the caller; this code does not insert it anywhere.
 */
using GalvaVan.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace GalvaVan.GraphicTool
{
    /// <summary>
    /// Builds the XML node for a new regular polygon and registers it with the design data model.
    /// </summary>
    class GraphicPolygonTool
    {
        public static XElement CreateXElement(Point pnt, Point area)
        {
            // The same id goes into PropertyId and into the design object node, so the element and
            // its node stay matched only while both use this one value.
            int id = GraphicToolInnerUtility.MakeId();
            var setting = DataPool.DataPool.Instance.AppSetting;
            // The position is read from pnt and the size from area: pnt (10,20) with area (40,30)
            // gives Left 10, Top 20, Width 40 and Height 30. The polygon starts with 5 vertices,
            // an unrotated 1.0 scale and an aspect lock.
            var Polygon = new XElement("PolygonGraphic",
                    new XAttribute("PropertyId", id),
                    new XAttribute("Name", "Polygon"),
                    new XAttribute("GraphicTypeName", "PolygonGraphic"),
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
                    new XAttribute("IsVerticalMirror", false),
                    new XAttribute("VertexCount", 5),
                    new XAttribute("IsEdge", setting.DefaultLineEdge),
                    new XAttribute("EdgeLineType", "SolidLine"),
                    new XAttribute("EdgeWidth", 1.0),
                    new XAttribute("FillType", setting.DefaultFillType),
                    Utilities.XElementUtility.CreateSolidColorXElement("EdgeColors", setting.GetDefaultLineColor()),
                    Utilities.XElementUtility.CreateSolidColorXElement("SolidFillColors", setting.GetDefaultSolidFillColor()),
                    Utilities.XElementUtility.CreateGradationXElement("Gradations", setting.GetDefaultGradation()),
                    new XAttribute("IsDecorate", false),
                    new XAttribute("IsEditDecorate", false));

            MasterDesignDataModel.GetInstance().AddDesignObjectNode(id, 3, "Polygon", "PolygonGraphic");
            return Polygon;
        }
    }
}
