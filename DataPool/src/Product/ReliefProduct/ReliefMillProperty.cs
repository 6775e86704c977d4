/*
 * Relief milling property entry carrying only PropertyId, which starts at -1; Clone returns a new
 * instance with the same id.
 */
using DataPool.Common;

namespace DataPool.Product.ReliefProduct
{
	/// <summary>
	/// リリーフ製品(切削)に依存するプロパティ
	/// </summary>
	public class ReliefMillProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public ReliefMillProperty()
		{
			this.PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new ReliefMillProperty() {
				PropertyId = this.PropertyId,
			};
		}
	}
}
