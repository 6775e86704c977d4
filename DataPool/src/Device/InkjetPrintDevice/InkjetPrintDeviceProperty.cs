/*
 * Defines InkjetPrintDeviceProperty, an id-only record whose PropertyId starts at -1 and is
 * carried over by Clone, together with its InkjetPrintDeviceProperties collection.
 */
using System.Windows;
using System.Xml.Serialization;

namespace DataPool.Device.InkjetPrintDevice
{
	using global::DataPool.Common;
	using OutputProfile;

	public class InkjetPrintDeviceProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public InkjetPrintDeviceProperty()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new InkjetPrintDeviceProperty() { PropertyId = this.PropertyId };
		}
	}

	public class InkjetPrintDeviceProperties : TorvaTroProperties<InkjetPrintDeviceProperty>
	{
	}
}
