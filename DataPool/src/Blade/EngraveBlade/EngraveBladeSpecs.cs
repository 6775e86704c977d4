/*
 * Collection of EngraveBladeSpec items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Blade.EngraveBlade {
	public class EngraveBladeSpecs : TorvaTroProperties<EngraveBladeSpec>
	{
		public EngraveBladeSpecs()
		{
		}
	}
}
