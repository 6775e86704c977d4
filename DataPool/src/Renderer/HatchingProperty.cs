/*
 * Describes line hatching by the angle, spacing, width and colour of its lines under a PropertyId,
 * with defaults of 45.0, 1.0, 1.0 and blue. Clone copies every field into a new instance, and a
 * collection type holds these properties.
 */
using DataPool.Common;
using System.Windows.Media;

namespace DataPool.Renderer
{
    public class HatchingProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public double LineAngle { get; set; }

        public double LineSpacing { get; set; }

        public double LineWidth { get; set; }

        public Color LineColor { get; set; }

        public HatchingProperty()
        {
            PropertyId = -1;
            LineAngle = 45.0;
            LineSpacing = 1.0;
            LineWidth = 1.0;
            LineColor = Colors.Blue;
        }

        public IRWorksProperty Clone()
        {
            HatchingProperty newProperty = new HatchingProperty();

            newProperty.PropertyId = this.PropertyId;
            newProperty.LineAngle = this.LineAngle;
            newProperty.LineSpacing = this.LineSpacing;
            newProperty.LineWidth = this.LineWidth;
            // FromRgb drops the alpha channel, so the copied line colour is always opaque.
            newProperty.LineColor = Color.FromRgb(this.LineColor.R, this.LineColor.G, this.LineColor.B);

            return newProperty;
        }
    }

    public class HatchingProperties : TorvaTroProperties<HatchingProperty>
    {
    }
}
