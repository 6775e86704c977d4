/*
 * Collection of MillDeviceProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Device.MillDevice {
	public class MillDeviceProperties : TorvaTroProperties<MillDeviceProperty>
	{
		public MillDeviceProperties()
		{
		}
	}
}
