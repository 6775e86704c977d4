/*
 * Declares a mesh surface graphic property whose only data is a PropertyId, starting at -1; Clone
 * returns a new instance with that ID, and a collection type holds such properties.
 */
using DataPool.Common;

namespace DataPool.Graphic.SurfaceGraphic
{
    public class MeshSurfaceGraphicProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public MeshSurfaceGraphicProperty()
        {
            this.PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            MeshSurfaceGraphicProperty property = new MeshSurfaceGraphicProperty();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class MeshSurfaceGraphicProperties : TorvaTroProperties<MeshSurfaceGraphicProperty>
    {
    }
}
