/*
 * Defines SheetCutOutputProperty, a record holding only a PropertyId that starts at -1 and is
 * copied by Clone, plus its SheetCutOutputProperties collection.
 */
namespace DataPool.Product.SheetCutProduct
{
	using global::DataPool.Common;
	using OutputProfile;

	public class SheetCutOutputProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public SheetCutOutputProperty()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new SheetCutOutputProperty() { PropertyId = this.PropertyId };
		}
	}

	public class SheetCutOutputProperties : TorvaTroProperties<SheetCutOutputProperty>
	{
	}
}
