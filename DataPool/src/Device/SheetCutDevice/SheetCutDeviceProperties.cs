/*
 * Collection of SheetCutDeviceProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Device.SheetCutDevice {
    public class SheetCutDeviceProperties : TorvaTroProperties<SheetCutDeviceProperty>
	{
		public SheetCutDeviceProperties()
		{
		}
    }
}
