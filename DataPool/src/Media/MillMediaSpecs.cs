/*
 * Collection type for MillMediaSpec items, with all behaviour inherited from TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Media
{
	public class MillMediaSpecs : TorvaTroProperties<MillMediaSpec>
	{
	}
}
