using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace GalvaVan.Common
{
    /// <summary>
    /// One row of a string table.
    /// </summary>
    public class StringTableStructure
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// The rows of one string table of StringTable.xml, read once from the folder of this assembly.
    /// Every holder of a table hands out the same row objects, so rows compare equal across holders.
    /// </summary>
    public class StringTableHolder : List<StringTableStructure>
    {
        public const string FILE_NAME = "StringTable.xml";

        private static Dictionary<string, List<StringTableStructure>> _tables;

        public StringTableHolder(string table)
        {
            List<StringTableStructure> rows;
            if (Tables.TryGetValue(table, out rows)) AddRange(rows);
        }

        private static Dictionary<string, List<StringTableStructure>> Tables
        {
            get
            {
                if (_tables == null)
                {
                    string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), FILE_NAME);
                    _tables = XDocument.Load(path).Root.Elements("Table").ToDictionary(
                        t => (string)t.Attribute("Name"),
                        t => t.Elements("String").Select(s => new StringTableStructure { Key = (string)s.Attribute("Key"), Value = s.Value }).ToList());
                }
                return _tables;
            }
        }
    }
}
