/*
 * Property record holding only PropertyId, -1 until assigned; Clone copies just that id.
 */
using DataPool.Common;

namespace DataPool.Media {
	public class InkjetPrintMediaSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public InkjetPrintMediaSpec()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new InkjetPrintMediaSpec()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
