/*
 * Property record holding only PropertyId, which is -1 until a collection assigns one; Clone
 * copies just that id.
 */
using System.Windows;
using DataPool.Common;

namespace DataPool.Device.EngraveUvDevice {
	public class EngraveUvDeviceProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public EngraveUvDeviceProperty()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new EngraveUvDeviceProperty()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
