/*
 * Collection of InkjetPrintOutputProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Product.InkjetPrintProduct {
	public class InkjetPrintOutputProperties : TorvaTroProperties<InkjetPrintOutputProperty>
	{
		public InkjetPrintOutputProperties()
		{
		}
	}
}
