/*
 * Builds the XML element for an image graphic placed on a design, turning the caller's position,
 * size, scale, rotation, skew, mirror and decoration values into attributes and filling the rest
 * with fixed defaults. CreateXElement first settles the property id, then assembles the element,
 * then records that id in the master design model before handing the element back.
 */
using System.Windows;

using GalvaVan.Queries;
using GalvaVan.ViewModel;

namespace GalvaVan.GraphicTool {
    class GraphicImageTool {
        /// <summary>
        /// Builds the ImageGraphic element with the given id (a new one when none is given) and also
        /// registers that id with the master design model as a side effect, even if the element is
        /// later discarded.
        /// </summary>
        public static System.Xml.Linq.XElement CreateXElement(string path,
            Point origin, Size size,
            Point scale,
            double rotate, double skew,
            bool mirrorX, bool mirrorY,
            bool decorate, int propertyId = 0) {
			// A propertyId of 0 means none was given, so 0 itself is never used as an id:
			// propertyId 42 keeps 42, while propertyId 0 takes a fresh value from MakeId.
			var id = (propertyId != 0) ? propertyId : GraphicToolInnerUtility.MakeId();
            // Center is always "0,0", and IsLocked false, IsVisible true, Opacity 1.0,
            // IsKeepAspect true and IsEditDecorate false, whatever the arguments.
            var r = new System.Xml.Linq.XElement(
                "ImageGraphic",
                new System.Xml.Linq.XAttribute("PropertyId", id),
                new System.Xml.Linq.XAttribute("Name", "Image"),
                new System.Xml.Linq.XAttribute("OriginalImagePath", path),
                new System.Xml.Linq.XAttribute("GraphicTypeName", "ImageGraphic"),
                new System.Xml.Linq.XAttribute("Left", origin.X),
                new System.Xml.Linq.XAttribute("Top", origin.Y),
                new System.Xml.Linq.XAttribute("Center", "0,0"),
                new System.Xml.Linq.XAttribute("Width", size.Width),
                new System.Xml.Linq.XAttribute("Height", size.Height),
                new System.Xml.Linq.XAttribute("ScaleX", scale.X),
                new System.Xml.Linq.XAttribute("ScaleY", scale.Y),
                new System.Xml.Linq.XAttribute("RotateAngle", rotate),
                new System.Xml.Linq.XAttribute("SkewAngle", skew),
                new System.Xml.Linq.XAttribute("IsLocked", false),
                new System.Xml.Linq.XAttribute("IsVisible", true),
                new System.Xml.Linq.XAttribute("Opacity", 1.0),
                new System.Xml.Linq.XAttribute("IsKeepAspect", true),
                new System.Xml.Linq.XAttribute("IsHorizontalMirror", mirrorX),
                new System.Xml.Linq.XAttribute("IsVerticalMirror", mirrorY),
                new System.Xml.Linq.XAttribute("IsDecorate", decorate),
                new System.Xml.Linq.XAttribute("IsEditDecorate", false)
                );
            // The id registered here is the same value written into the PropertyId attribute, so
            // the element and the model node can be matched by it.
            MasterDesignDataModel.GetInstance().AddDesignObjectNode(id, 3, "Image", "ImageGraphic");

            return r;
        }
    }
}
