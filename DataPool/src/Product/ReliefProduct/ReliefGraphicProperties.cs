/*
 * Collection of ReliefGraphicProperty items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Product.ReliefProduct {
	public class ReliefGraphicProperties : TorvaTroProperties<ReliefGraphicProperty>
	{
		public ReliefGraphicProperties()
		{
		}
	}
}
