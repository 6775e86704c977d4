/*
 * Declares a device property whose only data is a PropertyId, starting at -1; Clone copies that ID
 * into a new instance, and a collection type holds such properties.
 */
using DataPool.Common;

namespace DataPool.Device.ImpactPrintCutDevice
{
    public class ImpactPrintCutDeviceProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public ImpactPrintCutDeviceProperty()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            ImpactPrintCutDeviceProperty property = new ImpactPrintCutDeviceProperty();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class ImpactPrintCutDeviceProperties : TorvaTroProperties<ImpactPrintCutDeviceProperty>
    {
    }
}
