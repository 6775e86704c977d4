/*
 * Property entry carrying only PropertyId, which starts at -1; Clone returns a new instance with
 * the same id.
 */
using DataPool.Common;

namespace DataPool.Device.EngraveDevice
{
	public class EngraveDeviceProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public EngraveDeviceProperty()
		{
			this.PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new EngraveDeviceProperty() {
				PropertyId = this.PropertyId,
			};
		}
	}
}
