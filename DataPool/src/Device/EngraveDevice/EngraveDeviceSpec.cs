/*
 * Defines an engraving device spec whose only data is an id, copied into a new instance by Clone,
 * along with a collection type built on TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Device.EngraveDevice
{
    public class EngraveDeviceSpec : IRWorksProperty 
    {
        public int PropertyId { get; set; }

        public EngraveDeviceSpec()
        {
            PropertyId = -1;
        }

        // 克隆规格。
        public IRWorksProperty Clone()
        {
            EngraveDeviceSpec spec = new EngraveDeviceSpec();

            spec.PropertyId = PropertyId;

            return spec;
        }
    }

    public class EngraveDeviceSpecs : TorvaTroProperties<EngraveDeviceProperty>
    {
    }
}
