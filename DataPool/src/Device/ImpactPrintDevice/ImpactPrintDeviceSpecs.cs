/*
 * Collection of ImpactPrintDeviceSpec items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Device.ImpactPrintDevice {
    public class ImpactPrintDeviceSpecs : TorvaTroProperties<ImpactPrintDeviceSpec>
	{
		public ImpactPrintDeviceSpecs()
		{
		}
    }
}
