/*
 * Collection type for ReliefMillProperty items, with all behaviour inherited from
 * TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Product.ReliefProduct
{
	public class ReliefMillProperties : TorvaTroProperties<ReliefMillProperty>
	{
	}
}
