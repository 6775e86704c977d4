/*
 * Collection of SheetCutDeviceSpec items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Device.SheetCutDevice {
    public class SheetCutDeviceSpecs : TorvaTroProperties<SheetCutDeviceSpec>
	{
		public SheetCutDeviceSpecs()
		{
		}
    }
}
