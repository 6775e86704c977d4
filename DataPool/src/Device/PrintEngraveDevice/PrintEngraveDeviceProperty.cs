/*
 * Property record holding only PropertyId, which is -1 until a collection assigns one; Clone
 * copies just that id.
 */
using DataPool.Common;

namespace DataPool.Device.PrintEngraveDevice {
	public class PrintEngraveDeviceProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public PrintEngraveDeviceProperty()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new PrintEngraveDeviceProperty()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
