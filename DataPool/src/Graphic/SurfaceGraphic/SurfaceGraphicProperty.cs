/*
 * Property entry carrying only PropertyId, which starts at -1; Clone returns a new instance with
 * the same id.
 */
using DataPool.Common;

namespace DataPool.Graphic.SurfaceGraphic
{
	public class SurfaceGraphicProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public SurfaceGraphicProperty()
		{
			this.PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new SurfaceGraphicProperty() {
				PropertyId = this.PropertyId,
			};
		}
	}
}
