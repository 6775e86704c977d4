/*
 * Property entry carrying only PropertyId, which starts at -1; Clone returns a new instance with
 * the same id.
 */
using DataPool.Common;

namespace DataPool.Product.ReliefProduct
{
	public class SurfaceEngraveProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public SurfaceEngraveProperty()
		{
			this.PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new SurfaceEngraveProperty() {
				PropertyId = this.PropertyId,
			};
		}
	}
}
