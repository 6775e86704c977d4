/*
 * Collection of EngraveUvDeviceProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Device.EngraveUvDevice {
    public class EngraveUvDeviceProperties : TorvaTroProperties<EngraveUvDeviceProperty>
	{
		public EngraveUvDeviceProperties()
		{
		}
    }
}
