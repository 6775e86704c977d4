/*
 * Defines RhinestoneGraphicProperty, which carries a graphic type and a depth, and its collection.
 * Clone copies the id, the type and the depth.
 */
namespace DataPool.Product.RhinestoneProduct
{
	using global::DataPool.Common;
	using OutputProfile;

	public class RhinestoneGraphicProperty : IRWorksProperty
	{
		public enum GraphicTypeEnum
		{
			None,
			Hole
		}

		public int PropertyId { get; set; }

		public GraphicTypeEnum GraphicType { get; set; }

		public double Depth { get; set; }

		/// <summary>
		/// Only PropertyId is set here, so GraphicType starts as None, the enum's zero value, and
		/// Depth starts at 0.0.
		/// </summary>
		public RhinestoneGraphicProperty()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new RhinestoneGraphicProperty()
			{
				PropertyId = this.PropertyId,
				GraphicType = this.GraphicType,
				Depth = this.Depth
			};
		}
	}

	public class RhinestoneGraphicProperties : TorvaTroProperties<RhinestoneGraphicProperty>
	{
	}
}
