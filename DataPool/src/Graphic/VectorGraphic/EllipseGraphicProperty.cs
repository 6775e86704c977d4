/*
 * Property record holding only PropertyId, -1 until a collection assigns one; Clone copies just
 * that id.
 */
using DataPool.Common;

namespace DataPool.Graphic.VectorGraphic
{
	public class EllipseGraphicProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public EllipseGraphicProperty()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new EllipseGraphicProperty()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
