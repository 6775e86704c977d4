/*
 * Collection of EngraveLayoutProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Product.EngraveProduct {
	public class EngraveLayoutProperties : TorvaTroProperties<EngraveLayoutProperty>
	{
		public EngraveLayoutProperties()
		{
		}
	}
}
