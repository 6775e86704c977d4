/*
 * Vector property collection that overrides CopyProperties and MergeProperties.
 */
using System;
using System.Linq;
using DataPool.Common;

namespace DataPool.Graphic.VectorGraphic
{
	public class VectorGraphicProperties : TorvaTroProperties<VectorGraphicProperty>
	{
		public VectorGraphicProperties()
		{
		}
		public override TorvaTroProperties<VectorGraphicProperty> CopyProperties()
		{
			// Each element is deep-cloned, so the copy shares no objects and keeps every
			// PropertyId.
			VectorGraphicProperties n = new VectorGraphicProperties();
			foreach (VectorGraphicProperty prop in this) {
				n.Add((VectorGraphicProperty)prop.Clone());
			}
			return n;
		}
		public override void MergeProperties(TorvaTroProperties<VectorGraphicProperty> source)
		{
			foreach (VectorGraphicProperty prop in source) {
				// Only source items the comparer finds absent are added, as the same instances
				// rather than clones.
				if (!this.Contains(prop, new TorvaTroPropertyComparer<VectorGraphicProperty>())) {
					this.Add(prop);
				}
			}
		}
	}
}
