/*
 * Ellipse property collection that overrides CopyProperties and MergeProperties.
 */
using System;
using System.Linq;
using DataPool.Common;

namespace DataPool.Graphic.VectorGraphic
{
	public class EllipseGraphicProperties : TorvaTroProperties<EllipseGraphicProperty>
	{
		public EllipseGraphicProperties()
		{
		}
		public override TorvaTroProperties<EllipseGraphicProperty> CopyProperties()
		{
			// Each element is cloned, so the copy shares no objects and keeps every PropertyId.
			EllipseGraphicProperties n = new EllipseGraphicProperties();
			foreach (EllipseGraphicProperty prop in this) {
				n.Add((EllipseGraphicProperty)prop.Clone());
			}
			return n;
		}
		public override void MergeProperties(TorvaTroProperties<EllipseGraphicProperty> source)
		{
			foreach (EllipseGraphicProperty prop in source) {
				// Only source items the comparer finds absent are added, as the same instances
				// rather than clones.
				if (!this.Contains(prop, new TorvaTroPropertyComparer<EllipseGraphicProperty>())) {
					this.Add(prop);
				}
			}
		}
	}
}
