/*
 * Collection of PrintEngraveDeviceProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Device.PrintEngraveDevice {
	public class PrintEngraveDeviceProperties : TorvaTroProperties<PrintEngraveDeviceProperty>
	{
		public PrintEngraveDeviceProperties()
		{
		}
	}
}
