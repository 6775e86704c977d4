/*
 * Describes one blade's settings as an id, a nickname and used hours, and gives them a
 * TorvaTroProperties collection type.
 */
using DataPool.Common;

namespace DataPool.Blade.Common
{
    // 指的是安装刀片后，所有属性设置的结果。//

    public class BladeProperty : IRWorksProperty 
    {
        public int PropertyId { get; set; }

        public string Nickname { get; set; }

        public int UsedHour { get; set; }

        public BladeProperty()
        {
            // The defaults are -1, empty and 0, and Clone copies the id as it is, so a clone keeps
            // its source's id.
            PropertyId = -1;
            Nickname = "";
            UsedHour = 0;
        }

        // 克隆属性。
        public IRWorksProperty Clone()
        {
            BladeProperty property = new BladeProperty();
            property.PropertyId = PropertyId;
            property.Nickname = Nickname;
            property.UsedHour = UsedHour;

            return property;
        }
    }

    public class BladeProperties : TorvaTroProperties<BladeProperty> 
    {
    }
}
