/*
 * Defines MillBladeProperty, a record holding only a PropertyId that starts at -1 and is copied by
 * Clone, plus its MillBladeProperties collection.
 */
using System.Windows;

namespace DataPool.Blade.MillBlade
{
	using global::DataPool.Common;
	using OutputProfile;

	public class MillBladeProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public MillBladeProperty()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new MillBladeProperty() { PropertyId = this.PropertyId };
		}
	}

	public class MillBladeProperties : TorvaTroProperties<MillBladeProperty>
	{
	}
}
