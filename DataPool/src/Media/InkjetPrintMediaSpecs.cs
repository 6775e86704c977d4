/*
 * Collection of InkjetPrintMediaSpec items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Media {
    public class InkjetPrintMediaSpecs : TorvaTroProperties<InkjetPrintMediaSpec>
	{
		public InkjetPrintMediaSpecs()
		{
		}
    }
}
