/*
 * Collection of text graphic properties that overrides copying and merging. CopyProperties fills a
 * new TextGraphicProperties with a clone of each entry. MergeProperties appends the source entries
 * that TorvaTroPropertyComparer finds absent.
 */
using System;
using System.Linq;

using DataPool.Common;

namespace DataPool.Graphic.VectorGraphic
{
	public class TextGraphicProperties : TorvaTroProperties<TextGraphicProperty>
	{
		public override TorvaTroProperties<TextGraphicProperty> CopyProperties()
		{
			TextGraphicProperties props = new TextGraphicProperties();

			foreach (TextGraphicProperty prop in this) {
				props.Add(prop.Clone() as TextGraphicProperty);
			}

			return props;
		}

		/// <summary>
		/// Appended entries are the source objects themselves, not clones, so afterward both
		/// collections hold the same instances; entries keep the source order.
		/// </summary>
		public override void MergeProperties(TorvaTroProperties<TextGraphicProperty> source)
		{
			foreach (TextGraphicProperty prop in source) {
				if (this.Contains(prop, new TorvaTroPropertyComparer<TextGraphicProperty>()) == false) {
					Add(prop);
				}
			}
		}
	}
}
