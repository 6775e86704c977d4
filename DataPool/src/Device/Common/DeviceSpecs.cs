/*
 * Collection type for DeviceSpec items, with all behaviour inherited from TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Device.Common
{
	public class DeviceSpecs : TorvaTroProperties<DeviceSpec>
	{
	}
}
