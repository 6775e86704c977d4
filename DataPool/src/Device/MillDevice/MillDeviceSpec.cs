/*
 * Mill-device property entry carrying only PropertyId, which starts at -1; Clone returns a new
 * instance with the same id.
 */
using DataPool.Common;

namespace DataPool.Device.MillDevice
{
	/// <summary>
	/// 切削デバイスに依存するプロパティ
	/// </summary>
	public class MillDeviceSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public MillDeviceSpec()
		{
			this.PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new MillDeviceSpec() {
				PropertyId = this.PropertyId,
			};
		}
	}
}
