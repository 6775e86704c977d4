/*
 * Property record holding only PropertyId, -1 until a collection assigns one; Clone copies just
 * that id.
 */
using System.Windows;
using DataPool.Common;

namespace DataPool.Device.MillDevice {
	public class MillDeviceProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public MillDeviceProperty()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new MillDeviceProperty()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
