/*
 * Property entry carrying only PropertyId, which starts at -1; Clone returns a new instance with
 * the same id.
 */
using DataPool.Common;

namespace DataPool.GraphicProcessor
{
	public class GraphicProcessorProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public GraphicProcessorProperty()
		{
			this.PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new GraphicProcessorProperty() {
				PropertyId = this.PropertyId,
			};
		}
	}
}
