/*
 * Collection of EngraveUvMediaSpec items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Media {
    public class EngraveUvMediaSpecs : TorvaTroProperties<EngraveUvMediaSpec>
	{
		public EngraveUvMediaSpecs()
		{
		}
    }
}
