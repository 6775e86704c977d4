/*
 * Collection of layer properties that overrides copying and merging. CopyProperties fills a new
 * FlexibleLayerProperties with a clone of each layer. MergeProperties appends the source layers
 * that TorvaTroPropertyComparer finds absent.
 */
using DataPool.Common;
using System;
using System.Linq;

namespace DataPool.Project
{
	public class FlexibleLayerProperties : TorvaTroProperties<FlexibleLayerProperty>
	{
		public override TorvaTroProperties<FlexibleLayerProperty> CopyProperties()
		{
			FlexibleLayerProperties props = new FlexibleLayerProperties();

			foreach (FlexibleLayerProperty prop in this) {
				props.Add(prop.Clone() as FlexibleLayerProperty);
			}

			return props;
		}
		/// <summary>
		/// Appended layers are the source objects themselves, so both collections then share them;
		/// a new comparer is built for each source entry, and the added layers keep the source
		/// order.
		/// </summary>
		public override void MergeProperties(TorvaTroProperties<FlexibleLayerProperty> source)
		{
			foreach (FlexibleLayerProperty prop in source) {
				if (this.Contains(prop, new TorvaTroPropertyComparer<FlexibleLayerProperty>()) == false) {
					this.Add(prop);
				}
			}
		}

	}
}
