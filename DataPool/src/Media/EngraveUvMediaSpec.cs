/*
 * Property record holding only PropertyId, -1 until assigned; Clone copies just that id.
 */
using DataPool.Common;

namespace DataPool.Media {
	public class EngraveUvMediaSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public EngraveUvMediaSpec()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new EngraveUvMediaSpec()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
