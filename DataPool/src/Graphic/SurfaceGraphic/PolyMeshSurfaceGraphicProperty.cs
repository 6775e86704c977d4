/*
 * Defines a poly-mesh surface graphic record whose only data is an id, copied into a new instance
 * by Clone, and a TorvaTroProperties collection of such records.
 */
using DataPool.Common;

namespace DataPool.Graphic.SurfaceGraphic
{
    public class PolyMeshSurfaceGraphicProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public PolyMeshSurfaceGraphicProperty()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            // The new object is separate from its source, so a later change to either id leaves
            // the other as it was.
            PolyMeshSurfaceGraphicProperty property = new PolyMeshSurfaceGraphicProperty();

            property.PropertyId = PropertyId;

            return property;
        }
    }

    public class PolyMeshSurfaceGraphicProperties : TorvaTroProperties<PolyMeshSurfaceGraphicProperty>
    {
    }
}
