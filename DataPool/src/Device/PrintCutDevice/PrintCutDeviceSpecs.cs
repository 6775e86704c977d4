/*
 * Collection type for PrintCutDeviceSpec items, with all behaviour inherited from
 * TorvaTroProperties.
 */
using DataPool.Common;
namespace DataPool.Device.PrintCutDevice
{
	public class PrintCutDeviceSpecs : TorvaTroProperties<PrintCutDeviceSpec>
    {
    }
}
