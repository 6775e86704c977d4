/*
 * Collection type for EngraveDeviceProperty items, with all behaviour inherited from
 * TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Device.EngraveDevice
{
	public class EngraveDeviceProperties : TorvaTroProperties<EngraveDeviceProperty>
	{
	}
}
