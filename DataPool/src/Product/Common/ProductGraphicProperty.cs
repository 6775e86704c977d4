/*
 * Defines ProductGraphicProperty, which links a PropertyId and a Name to a TargetGraphicId. These
 * default to -1, an empty string and 0, and Clone copies all three. ProductGraphicProperties holds
 * these records.
 */
using System.Windows;

namespace DataPool.Product.Common
{
	using global::DataPool.Common;
	using OutputProfile;

	public class ProductGraphicProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public string Name { get; set; }
		public int TargetGraphicId { get; set; }

		public ProductGraphicProperty()
		{
			PropertyId = -1;
			Name = "";
			TargetGraphicId = 0;
		}

		public IRWorksProperty Clone()
		{
			return new ProductGraphicProperty()
			{
				PropertyId = this.PropertyId,
				Name = this.Name,
				TargetGraphicId = this.TargetGraphicId
			};
		}
	}

	public class ProductGraphicProperties : TorvaTroProperties<ProductGraphicProperty>
	{
	}
}
