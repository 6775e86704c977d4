/*
 * Property record holding only PropertyId, -1 until a collection assigns one; Clone copies just
 * that id.
 */
using DataPool.Common;

namespace DataPool.Device.InkjetPrintDevice {
	public class InkjetPrintDeviceSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public InkjetPrintDeviceSpec()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new InkjetPrintDeviceSpec()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
