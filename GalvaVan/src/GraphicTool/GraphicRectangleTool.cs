/*
 * Builds the XML element for a new rectangle graphic from a caller-given position and size, and
 * adds a matching node to the master design data model. One generated id links the two, while the
 * edge, fill and colour defaults are read from the app settings at call time. Transform attributes
 * start at identity: scale 1, no rotation, skew or mirroring.
 */
using DataPool.App;
using GalvaVan.Common;
using System.Xml.Linq;
using Windows = System.Windows;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;
using DataPool;

namespace GalvaVan.GraphicTool
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly; it keeps no state
    /// and offers only a static factory.
    /// </summary>
    class GraphicRectangleTool
    {
        /// <summary>
        /// pnt gives the top-left corner and area gives width (X) and height (Y); for example, pnt
        /// (10,20) with area (30,40) gives Left 10, Top 20, Width 30, Height 40.
        /// </summary>
        public static XElement CreateXElement(Windows.Point pnt, Windows.Point area)
        {

            // The id is taken first because it is used twice, as the element's PropertyId and as
            // the key given to AddDesignObjectNode, so the element and the design-model node name
            // one object.
            int id = GraphicToolInnerUtility.MakeId();

            // Edge, fill and colour defaults come from the current app settings, so rectangles
            // made after a settings change pick up the new defaults.
            AppSetting appSetting = DataPool.DataPool.Instance.AppSetting;

            // XElement sorts XAttribute arguments into attributes wherever they appear, so the
            // decorate flags after the colour child elements still become attributes; doubles and
            // bools are written in invariant XML form, so 1.0 becomes "1" and false becomes
            // "false". Width and Height are copied from area unchecked, so a negative area is
            // stored as given.
            XElement element = new XElement("RectangleGraphic",
                                                new XAttribute("PropertyId", id),
                                                new XAttribute("Name", "Rectangle"),
                                                new XAttribute("GraphicTypeName", "RectangleGraphic"),
                                                new XAttribute("Top", pnt.Y),
                                                new XAttribute("Left", pnt.X),
                                                new XAttribute("Center","0,0"),
                                                new XAttribute("Width", area.X),
                                                new XAttribute("Height", area.Y),
                                                new XAttribute("ScaleX", 1.0),
                                                new XAttribute("ScaleY", 1.0),
                                                new XAttribute("RotateAngle", 0.0),
                                                new XAttribute("SkewAngle", 0.0),
                                                new XAttribute("IsLocked", false),
                                                new XAttribute("IsVisible", true),
                                                new XAttribute("Opacity", 1.0),
                                                new XAttribute("IsKeepAspect",false),
                                                new XAttribute("IsHorizontalMirror",false),
                                                new XAttribute("IsVerticalMirror",false),
                                                new XAttribute("CornerShape","Normal"),
                                                new XAttribute("CornerRadiusX",0.0),
                                                new XAttribute("CornerRadiusY",0.0),
                                                new XAttribute("IsEdge", appSetting.DefaultLineEdge),
                                                new XAttribute("EdgeLineType", "SolidLine"),
                                                new XAttribute("EdgeWidth", 1.0),
                                                new XAttribute("FillType", appSetting.DefaultFillType),
                                                XElementUtility.CreateSolidColorXElement( "EdgeColors", appSetting.GetDefaultLineColor() ),
                                                XElementUtility.CreateSolidColorXElement( "SolidFillColors", appSetting.GetDefaultSolidFillColor() ),
                                                XElementUtility.CreateGradationXElement( "Gradations", appSetting.GetDefaultGradation() ),
                                                new XAttribute("IsDecorate",false),
                                                new XAttribute("IsEditDecorate",false)
                                            );
            // The rectangle is also registered in the master design data model under the same id,
            // before the element is returned to the caller.
            MasterDesignDataModel.GetInstance().AddDesignObjectNode(id, 3, "Rectangle", "RectangleGraphic");

            // The element is returned detached; the caller must insert it, although the
            // design-model node already exists by this point.
            return element;
        }
    }
}
