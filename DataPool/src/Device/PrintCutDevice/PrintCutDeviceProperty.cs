/*
 * Defines PrintCutDeviceProperty, a record holding only a PropertyId that starts at -1 and is
 * copied by Clone, plus its PrintCutDeviceProperties collection.
 */
namespace DataPool.Device.PrintCutDevice
{
	using global::DataPool.Common;
	using OutputProfile;

	public class PrintCutDeviceProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public PrintCutDeviceProperty()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new PrintCutDeviceProperty() { PropertyId = this.PropertyId };
		}
	}

	public class PrintCutDeviceProperties : TorvaTroProperties<PrintCutDeviceProperty>
	{
	}
}
