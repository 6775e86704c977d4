/*
 * Defines an impact print-cut device spec whose only data is an id, copied into a new instance by
 * Clone, and a TorvaTroProperties collection type for such specs.
 */
using DataPool.Common;

namespace DataPool.Device.ImpactPrintCutDevice
{
    public class ImpactPrintCutDeviceSpec : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public ImpactPrintCutDeviceSpec()
        {
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            // Returns a separate object, so changing the clone's id leaves the source's id
            // untouched.
            ImpactPrintCutDeviceSpec spec = new ImpactPrintCutDeviceSpec();

            spec.PropertyId = PropertyId;

            return spec;
        }
    }

    public class ImpactPrintCutDeviceSpecs : TorvaTroProperties<ImpactPrintCutDeviceSpec>
    {
    }
}
