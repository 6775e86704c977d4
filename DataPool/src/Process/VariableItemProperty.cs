/*
 * Links one merge-data item number to a target box ID, both starting at 0, and Clone copies the
 * two integers into a new, independent instance.
 */
namespace DataPool.Process
{
    public class VariableItemProperty
    {
        public int DataItemNo { get; set; }                 // 差し込みデータアイテム番号

        public int TargetBoxId { get; set; }                // 差し込み対象ボックスID

        public VariableItemProperty()
        {
            DataItemNo = 0;
            TargetBoxId = 0;
        }

        public VariableItemProperty Clone()
        {
            VariableItemProperty newItem = new VariableItemProperty();

            newItem.DataItemNo = this.DataItemNo;
            newItem.TargetBoxId = this.TargetBoxId;

            return newItem;

        }
    }
}
