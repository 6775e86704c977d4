/*
 * Print-and-cut device properties: an id plus ink fill notify and warn levels and a maximum
 * cartridge count. The constructor gives fixed defaults, and Clone copies all four values into a
 * new instance.
 */
using DataPool.Common;

namespace DataPool.Device.PrintCutDevice
{
    /// <summary>
    /// Description: プリント＆カットデバイスに依存するプロパティ
    /// </summary>
    public class PrintCutDeviceSpec: IRWorksProperty
    {

        public int PropertyId { get; set; }
        public int InkFillNotifyLevel { get; set; }
        public int InkFillWarnLevel { get; set; }
        public int MaxInkCartridgeCount { get; set; }
        /// <summary>
        /// Defaults are PropertyId -1, notify level 40, warn level 20 and four cartridges, so the
        /// warn level starts lower than the notify level.
        /// </summary>
        public PrintCutDeviceSpec()
        {
			this.PropertyId = -1;
			InkFillNotifyLevel = 40;
			InkFillWarnLevel = 20;
			MaxInkCartridgeCount = 4;
        }
        /// <summary>
        /// 自身の複製
        /// </summary>
        public IRWorksProperty Clone()
        {
            return new PrintCutDeviceSpec() {
				PropertyId = this.PropertyId,
				InkFillNotifyLevel = this.InkFillNotifyLevel,
				InkFillWarnLevel = this.InkFillWarnLevel,
				MaxInkCartridgeCount = this.MaxInkCartridgeCount
     		};
        }
    }
}
