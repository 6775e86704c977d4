/*
 * Property record holding only PropertyId, -1 until a collection assigns one; Clone copies just
 * that id.
 */
using DataPool.Common;

namespace DataPool.Device.ImpactPrintDevice {
	public class ImpactPrintDeviceSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public ImpactPrintDeviceSpec()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new ImpactPrintDeviceSpec()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
