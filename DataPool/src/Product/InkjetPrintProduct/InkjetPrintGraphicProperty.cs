/*
 * Defines InkjetPrintGraphicProperty, whose GraphicType defaults to Print rather than None, the
 * enum's zero value. Clone copies both the id and the type. InkjetPrintGraphicProperties holds
 * these records.
 */
namespace DataPool.Product.InkjetPrintProduct
{
	using global::DataPool.Common;
	using OutputProfile;

	public class InkjetPrintGraphicProperty : IRWorksProperty
	{
		public enum GraphicTypeEnum
		{
			None,
			Print
		}

		public int PropertyId { get; set; }

		public GraphicTypeEnum GraphicType { get; set; }

		public InkjetPrintGraphicProperty()
		{
			PropertyId = -1;
			GraphicType = GraphicTypeEnum.Print;
		}

		public IRWorksProperty Clone()
		{
			return new InkjetPrintGraphicProperty() { PropertyId = this.PropertyId, GraphicType = this.GraphicType };
		}
	}

	public class InkjetPrintGraphicProperties : TorvaTroProperties<InkjetPrintGraphicProperty>
	{
	}
}
