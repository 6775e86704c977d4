/*
 * Image property collection that overrides CopyProperties and MergeProperties.
 */
using System;
using System.Linq;
using DataPool.Common;

namespace DataPool.Graphic.ImageGraphic
{
	public class ImageGraphicProperties : TorvaTroProperties<ImageGraphicProperty>
	{
		public ImageGraphicProperties()
		{
		}
		public override TorvaTroProperties<ImageGraphicProperty> CopyProperties()
		{
			// Each element is cloned, so the copy shares no objects and keeps every PropertyId.
			ImageGraphicProperties n = new ImageGraphicProperties();
			foreach (ImageGraphicProperty prop in this) {
				n.Add((ImageGraphicProperty)prop.Clone());
			}
			return n;
		}
		public override void MergeProperties(TorvaTroProperties<ImageGraphicProperty> source)
		{
			foreach (ImageGraphicProperty prop in source) {
				// Only source items the comparer finds absent are added, as the same instances
				// rather than clones.
				if (!this.Contains(prop, new TorvaTroPropertyComparer<ImageGraphicProperty>())) {
					this.Add(prop);
				}
			}
		}
	}
}
