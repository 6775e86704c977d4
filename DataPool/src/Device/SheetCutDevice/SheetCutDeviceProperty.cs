/*
 * Property record holding only PropertyId, which is -1 until a collection assigns one; Clone
 * copies just that id.
 */
using System.Windows;
using DataPool.Common;

namespace DataPool.Device.SheetCutDevice {
	public class SheetCutDeviceProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public SheetCutDeviceProperty()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new SheetCutDeviceProperty()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
