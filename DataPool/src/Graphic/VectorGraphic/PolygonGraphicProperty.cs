/*
 * Defines a polygon record made of an id and a vertex count, and a collection whose copy clones
 * each entry and whose merge adds only entries TorvaTroPropertyComparer finds missing.
 */
using System;
using System.Linq;

using DataPool.Common;

namespace DataPool.Graphic.VectorGraphic
{
    public class PolygonGraphicProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public int VertexCount { get; set; }

        public PolygonGraphicProperty()
        {
            PropertyId = -1;

            // Clone copies this count as well, so the clone of a default polygon also has five
            // vertices.
            VertexCount = 5;
        }

        public IRWorksProperty Clone()
        {
            PolygonGraphicProperty property = new PolygonGraphicProperty();

            property.PropertyId = PropertyId;

            property.VertexCount = VertexCount;

            return property;
        }
    }

    public class PolygonGraphicProperties : TorvaTroProperties<PolygonGraphicProperty>
    {
        public override TorvaTroProperties<PolygonGraphicProperty> CopyProperties()
        {
            // Builds a PolygonGraphicProperties rather than the base type, so the copy keeps these
            // overrides.
            PolygonGraphicProperties properties = new PolygonGraphicProperties();
            foreach (PolygonGraphicProperty property in this)
            {
                properties.Add(property.Clone() as PolygonGraphicProperty);
            }

            return properties;
        }
        public override void MergeProperties(TorvaTroProperties<PolygonGraphicProperty> source)
        {
            foreach (PolygonGraphicProperty property in source)
            {
                // A new comparer is created for each source entry, and the entry is added only if
                // no existing entry compares equal.
                if (!this.Contains(property, new TorvaTroPropertyComparer<PolygonGraphicProperty>()))
                {
                    // Adds the source's own instance, so afterwards this collection and the source
                    // share it.
                    this.Add(property);
                }
            }
        }
    }
}
