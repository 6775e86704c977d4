/*
 * Property entry carrying only PropertyId, which starts at -1; Clone returns a new instance with
 * the same id.
 */
using DataPool.Common;

namespace DataPool.Device.PrintUvDevice
{
	public class PrintUvDeviceProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public PrintUvDeviceProperty()
		{
			this.PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new PrintUvDeviceProperty() {
				PropertyId = this.PropertyId,
			};
		}
	}
}
