/*
 * Defines SheetCutMediaSpec, a record holding only a PropertyId that starts at -1 and is copied by
 * Clone, plus its SheetCutMediaSpecs collection.
 */
using System.Windows;
using System.Xml.Serialization;

namespace DataPool.Media
{
	using Common;
	using OutputProfile;

	public class SheetCutMediaSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public SheetCutMediaSpec()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new SheetCutMediaSpec() { PropertyId = this.PropertyId };
		}
	}

	public class SheetCutMediaSpecs : TorvaTroProperties<SheetCutMediaSpec>
	{
	}
}
