/*
 * List of print-and-cut layout entries. CopyProperties fills a new list with clones of each entry,
 * while MergeProperties replaces the contents with the source's entries.
 */
using DataPool.Common;
namespace DataPool.Product.PrintAndCutProduct
{
	/// <summary>
	/// Description: プリント＆カットの製品情報のリスト
	/// </summary>
	public class PrintAndCutLayoutProperties : TorvaTroProperties<PrintAndCutLayoutProperty>
	{
		public override TorvaTroProperties<PrintAndCutLayoutProperty> CopyProperties()
		{
			var copy = new PrintAndCutLayoutProperties();
			foreach (var prop in this)
			{
				copy.Add(prop.Clone() as PrintAndCutLayoutProperty);
			}
			return copy;
		}
		//PrintAndCut向けの上書きは重複や順序を考慮する必要がない
		//コストを抑えるため、並び替え処理をオーバーライド
		public override void MergeProperties(TorvaTroProperties<PrintAndCutLayoutProperty> source)
		{
			// Entries added after the Clear are the source objects, not clones; if source is this
			// same collection, the Clear empties it first and the collection ends up empty.
			Clear();
			source.ForEach(x => Add(x));
		}

	}
}
