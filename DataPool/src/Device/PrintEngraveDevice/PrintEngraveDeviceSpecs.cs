/*
 * Collection built on the shared base, with PrintEngraveDeviceProperty items as its elements.
 */
using DataPool.Common;

namespace DataPool.Device.PrintEngraveDevice {
    public class PrintEngraveDeviceSpecs : TorvaTroProperties<PrintEngraveDeviceProperty>
	{
		public PrintEngraveDeviceSpecs()
		{
		}
    }
}
