/*
 * Product property collection with a deep CopyProperties.
 */
using DataPool.Common;

namespace DataPool.Product.Common {
	public class ProductProperties : TorvaTroProperties<ProductProperty>
	{
		public ProductProperties()
		{
		}
		public override TorvaTroProperties<ProductProperty> CopyProperties()
		{
			ProductProperties n = new ProductProperties();
			foreach (ProductProperty prop in this) {
				n.Add((ProductProperty) prop.Clone());
			}
			return n;
		}
		public override void MergeProperties(TorvaTroProperties<ProductProperty> source)
		{
			// Merging replaces the whole contents with source's items, sharing the same instances
			// rather than cloning them.
			this.Clear();
			source.ForEach(x => this.Add(x));
		}
	}
}
