/*
 * Stores a relief graphic's type alongside its id. New instances default to Relief rather than the
 * enum's first value, None, and Clone copies both fields.
 */
using System.Windows;
using DataPool.Common;

namespace DataPool.Product.ReliefProduct {
	/// <summary>
	/// x.propertyId: 図形の一意なID
	/// </summary>
	public class ReliefGraphicProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public enum GraphicTypeEnum { None, Relief, SurfaceEngrave }
		public GraphicTypeEnum GraphicType { get; set; }
   	 	public ReliefGraphicProperty()
		{
			PropertyId = -1;
			GraphicType = GraphicTypeEnum.Relief;
		}
		public IRWorksProperty Clone()
		{
			return new ReliefGraphicProperty {
				PropertyId = this.PropertyId,
				GraphicType = this.GraphicType,
			};
		}
	}
}
