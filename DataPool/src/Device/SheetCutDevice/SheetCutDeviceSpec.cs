/*
 * Property record holding only PropertyId, -1 until assigned; Clone copies just that id.
 */
using DataPool.Common;

namespace DataPool.Device.SheetCutDevice {
	public class SheetCutDeviceSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public SheetCutDeviceSpec()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new SheetCutDeviceSpec()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
