/*
 * Collection of InkjetPrintDeviceSpec items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Device.InkjetPrintDevice {
    public class InkjetPrintDeviceSpecs : TorvaTroProperties<InkjetPrintDeviceSpec>
	{
		public InkjetPrintDeviceSpecs()
		{
		}
    }
}
