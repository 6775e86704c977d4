/*
 * Holds a merge data file path and the list of item-to-box links for it; Clone copies the path and
 * clones every link into a new list, so the copy's links can change without touching the source.
 */
using System.Collections.Generic;

namespace DataPool.Process
{
    public class VariableProperty
    {
        public string DataFilePath { get; set; }        //差し込みデータファイルのファイルパス

        public List<VariableItemProperty> Items { get; set; }

        public VariableProperty()
        {
            DataFilePath = "";
            Items = new List<VariableItemProperty>();
        }

        public VariableProperty Clone()
        {
            VariableProperty newProperty = new VariableProperty();

            newProperty.DataFilePath = this.DataFilePath;

            // Cloning each item, rather than adding the same objects, keeps edits to a copied link
            // out of the original list.
            foreach (VariableItemProperty item in this.Items)
            {
                newProperty.Items.Add(item.Clone());
            }

            return newProperty;
        }
    }
}
