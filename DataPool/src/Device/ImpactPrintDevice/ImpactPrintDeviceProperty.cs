/*
 * Declares a device property carrying only a PropertyId that starts at -1; Clone returns a new
 * instance with the same ID, and a collection type groups these properties.
 */
using DataPool.Common;

namespace DataPool.Device.ImpactPrintDevice
{
    public class ImpactPrintDeviceProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public ImpactPrintDeviceProperty()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            ImpactPrintDeviceProperty property = new ImpactPrintDeviceProperty();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class ImpactPrintDeviceProperties : TorvaTroProperties<ImpactPrintDeviceProperty>
    {
    }
}
