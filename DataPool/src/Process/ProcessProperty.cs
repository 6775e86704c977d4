/*
 * Describes one processing condition: a name, integer references to device, media, blade, layout
 * and output settings, and owned tiling and variable-data settings. Clone copies the integers and
 * calls each nested object's own Clone, so the copy shares no mutable state. ProcessProperties
 * overrides the collection's copy so that each element is cloned, while its merge replaces the
 * contents with the source's own instances.
 */
using DataPool.Common;
using DataPool.Process;

namespace DataPool.Process
{
    public class ProcessProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }

        // 加工条件名
        public string Name { get; set; }

        // 加工装置
        public int DeviceId { get; set; }

        // 加工装置プロパティ
        public int DevicePropertyId { get; set; }

        // メディア
        public int MediaId { get; set; }

        // 歯物
        public int BladeId { get; set; }

        // 歯物プロパティ
        public int BladePropertyId { get; set; }

        // 配置プロパティ
        public int LayoutPropertyId { get; set; }

        // 出力プロファイル
        public int OutputProfileId { get; set; }
        
        // 出力プロパティ
        public int OutputPropertyId { get; set; }

        // タイリングプロパティ
        public TilingProperty TilingProperty { get; set; }

        // 変数プロパティ
        public VariableProperty VariableProperty { get; set; }

        /// <summary>
        /// Reference IDs start at 0 while PropertyId starts at -1; both nested objects are created
        /// here, and Clone calls Clone on each, so setting either to null makes Clone throw
        /// NullReferenceException.
        /// </summary>
        public ProcessProperty()
        {
            this.PropertyId = -1;
            this.Name = "";
            this.DeviceId = 0;
            this.DevicePropertyId = 0;
            this.MediaId = 0;
            this.BladeId = 0;
            this.BladePropertyId = 0;
            this.LayoutPropertyId = 0;
            this.OutputProfileId = 0;
            this.OutputPropertyId = 0;
            this.TilingProperty = new TilingProperty();
            this.VariableProperty = new VariableProperty();
        }

        public IRWorksProperty Clone()
        {
            ProcessProperty newProperty = new ProcessProperty();
            newProperty.PropertyId = this.PropertyId;
            newProperty.Name = this.Name;
            newProperty.DeviceId = this.DeviceId;
            newProperty.DevicePropertyId = this.DevicePropertyId;
            newProperty.MediaId = this.MediaId;
            newProperty.BladeId = this.BladeId;
            newProperty.BladePropertyId = this.BladePropertyId;
            newProperty.LayoutPropertyId = this.LayoutPropertyId;
            newProperty.OutputProfileId = this.OutputProfileId;
            newProperty.OutputPropertyId = this.OutputPropertyId;
            // The nested objects own lists, so they are cloned rather than shared; sharing them
            // would let edits to the copy's tiling points or data items change the original.
            newProperty.TilingProperty = this.TilingProperty.Clone();
            newProperty.VariableProperty = this.VariableProperty.Clone();
            return newProperty;
        }
    }

    public class ProcessProperties : TorvaTroProperties<ProcessProperty>
    {
        /// <summary>
        /// Clones each element, so the returned collection and its items can be edited without
        /// touching this one.
        /// </summary>
        public override TorvaTroProperties<ProcessProperty> CopyProperties()
        {
            ProcessProperties properties = new ProcessProperties();
            foreach (ProcessProperty property in this)
            {
                // The cast always succeeds, because ProcessProperty.Clone always returns a
                // ProcessProperty.
                properties.Add(property.Clone() as ProcessProperty);
            }
            return properties;
        }

        /// <summary>
        /// Empties this collection and then adds the source's objects themselves, not clones, so
        /// afterwards both collections hold the same instances.
        /// </summary>
        public override void MergeProperties(TorvaTroProperties<ProcessProperty> source)
        {
            this.Clear();
            source.ForEach(x => this.Add(x));
        }
    }
}
