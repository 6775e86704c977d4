/*
 * Collection type for PrintUvDeviceProperty items, with all behaviour inherited from
 * TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Device.PrintUvDevice
{
	public class PrintUvDeviceProperties : TorvaTroProperties<PrintUvDeviceProperty>
	{
	}
}
