/*
 * Collection of ImpactPrintOutputProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Product.ImpactPrintProduct {
	public class ImpactPrintOutputProperties : TorvaTroProperties<ImpactPrintOutputProperty>
	{
		public ImpactPrintOutputProperties()
		{
		}
	}
}
