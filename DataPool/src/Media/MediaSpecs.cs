/*
 * Collection of MediaSpec items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Media {
	public class MediaSpecs : TorvaTroProperties<MediaSpec>
	{
		public MediaSpecs()
		{
		}
	}
}
