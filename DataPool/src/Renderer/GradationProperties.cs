/*
 * Collection of GradationProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Renderer {
	public class GradationProperties : TorvaTroProperties<GradationProperty>
	{
		public GradationProperties()
		{
		}
	}
}
