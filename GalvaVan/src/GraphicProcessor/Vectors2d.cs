/*
 * Named list type for sequences of Vector2d points, without extra members.
 */
using System.Collections.Generic;

namespace GraphicProcessor
{
	public class Vectors2d : List<Vector2d>
	{
	}
}
