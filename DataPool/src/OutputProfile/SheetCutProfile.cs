/*
 * SheetCutProfile is an empty class. SheetCutProfileTable is an id-only record, starting at -1,
 * whose Clone copies PropertyId, and SheetCutProfileTables holds those records.
 */
namespace DataPool.OutputProfile
{
	using Common;

	public class SheetCutProfile
	{
	}

	public class SheetCutProfileTable : IRWorksProperty
	{
		public int PropertyId
		{
			get;
			set;
		}

		public SheetCutProfileTable()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new SheetCutProfileTable() { PropertyId = this.PropertyId };
		}
	}

	public class SheetCutProfileTables : TorvaTroProperties<SheetCutProfileTable>
	{
		// メンバは無し。

	}
}
