/*
 * Collection type for GraphicProcessorProperty items, with all behaviour inherited from
 * TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.GraphicProcessor
{
	public class GraphicProcessorProperties : TorvaTroProperties<GraphicProcessorProperty>
	{
	}
}
