/*
 * Property record holding only PropertyId, which is -1 until a collection assigns one; Clone
 * copies just that id.
 */
using DataPool.Common;
using DataPool.Media;

namespace DataPool.Device.PrintEngraveDevice {
	public class PrintEngraveDeviceSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public PrintEngraveDeviceSpec()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new PrintEngraveDeviceSpec()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
