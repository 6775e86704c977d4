/*
 * Collection type for MillDeviceSpec items, with all behaviour inherited from TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Device.MillDevice
{
	public class MillDeviceSpecs : TorvaTroProperties<MillDeviceSpec>
	{
	}
}
