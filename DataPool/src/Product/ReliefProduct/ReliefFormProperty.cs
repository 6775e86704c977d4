/*
 * Defines ReliefFormProperty, an id-only record whose PropertyId starts at -1 and is copied by
 * Clone, plus its ReliefFormProperties collection.
 */
namespace DataPool.Product.ReliefProduct
{
	using global::DataPool.Common;
	using OutputProfile;

	public class ReliefFormProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public ReliefFormProperty()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new ReliefFormProperty() { PropertyId = this.PropertyId };
		}
	}

	public class ReliefFormProperties : TorvaTroProperties<ReliefFormProperty>
	{
	}
}
