/*
 * Specializes the TorvaTroProperties collection for GraphicProperty with a copy that clones each
 * entry and a merge that skips entries the comparer finds already present.
 */
using System;
using System.Linq;

using DataPool.Common;

namespace DataPool.Graphic
{
    public class GraphicProperties : TorvaTroProperties<GraphicProperty>
    {
        public override TorvaTroProperties<GraphicProperty> CopyProperties()
        {
            GraphicProperties properties = new GraphicProperties();
            foreach (GraphicProperty property in this)
            {
                // Each entry is cloned, and as yields null if Clone returns some other type.
                properties.Add(property.Clone() as GraphicProperty);
            }

            return properties;
        }

        public override void MergeProperties(TorvaTroProperties<GraphicProperty> source)
        {
            foreach (GraphicProperty property in source)
            {
                // Equality is decided by TorvaTroPropertyComparer, so an entry already present is
                // skipped.
                if (!this.Contains(property, new TorvaTroPropertyComparer<GraphicProperty>()))
                {
                    // The source's own instance is added rather than a clone, so both collections
                    // then hold the same object.
                    this.Add(property);
                }
            }
        }
    }
}
