/*
 * Declares a polygon surface graphic property whose only data is a PropertyId, which starts at -1;
 * Clone returns a new instance with the same ID, and a collection type gathers such properties.
 */
using DataPool.Common;

namespace DataPool.Graphic.SurfaceGraphic
{
    public class PolygonSurfaceGraphicProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public PolygonSurfaceGraphicProperty()
        {
            this.PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            PolygonSurfaceGraphicProperty property = new PolygonSurfaceGraphicProperty();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class PolygonSurfaceGraphicProperties : TorvaTroProperties<PolygonSurfaceGraphicProperty>
    {

    }
}
