/*
 * Collection type for SurfaceGraphicProperty items, with all behaviour inherited from
 * TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Graphic.SurfaceGraphic
{
	public class SurfaceGraphicProperties : TorvaTroProperties<SurfaceGraphicProperty>
	{
	}
}
