/*
 * Declares a device spec whose only data is a PropertyId, which starts at -1 and is copied into a
 * new instance by Clone, and a collection type for it.
 */
using DataPool.Common;

namespace DataPool.Device.EngraveUvDevice
{
    public class EngraveUvDeviceSpec : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public EngraveUvDeviceSpec()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            EngraveUvDeviceSpec property = new EngraveUvDeviceSpec();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    public class EngraveUvDeviceSpecs : TorvaTroProperties<EngraveUvDeviceSpec>
    {
    }
}
