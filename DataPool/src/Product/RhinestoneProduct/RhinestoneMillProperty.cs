/*
 * Defines RhinestoneMillProperty, a record holding only a PropertyId that starts at -1 and is
 * copied by Clone, plus its RhinestoneMillProperties collection.
 */
using System.Windows;

namespace DataPool.Product.RhinestoneProduct
{
	using global::DataPool.Common;
	using OutputProfile;

	public class RhinestoneMillProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public RhinestoneMillProperty()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new RhinestoneMillProperty() { PropertyId = this.PropertyId };
		}
	}

	public class RhinestoneMillProperties : TorvaTroProperties<RhinestoneMillProperty>
	{
	}
}
