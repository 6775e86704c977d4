/*
 * Describes a design area by id, size and a numeric name id, and resolves its display name on
 * demand through a function the caller supplies.
 */
using System;
using System.Xml.Serialization;
using DataPool.Common;
using System.Windows;

namespace DataPool
{
    public class DesignAreaProperty : IRWorksProperty
    {
        [XmlIgnore]
        public Func<string, string> NameHelper;

        public int PropertyId { get; set; }

        public Size Size { get; set; }

        public int NameID { get; set; }
        /// <summary>
        /// Name calls NameHelper with NameID as decimal text, so 3 becomes "3". XmlIgnore keeps
        /// both out of XML serialization. Clone does not copy NameHelper, so it must be assigned
        /// before Name is read.
        /// </summary>
        [XmlIgnore]
        public string Name { get { return NameHelper(NameID.ToString()); }  }

        public IRWorksProperty Clone()
        {
            var property = new DesignAreaProperty();
            property.PropertyId = PropertyId;
            property.NameID = NameID;
            property.Size = Size;
            
            //Name是系统自动生成的信息，应该由系统自动生成。//
             return property;
        }
    }
}
