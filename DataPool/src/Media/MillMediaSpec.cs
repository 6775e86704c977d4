/*
 * Mill media entry carrying only PropertyId, initially -1; Clone copies it.
 */
using DataPool.Common;

namespace DataPool.Media
{
	public class MillMediaSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public MillMediaSpec()
		{
			this.PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new MillMediaSpec() {
				PropertyId = this.PropertyId
			};
		}

	}
}
