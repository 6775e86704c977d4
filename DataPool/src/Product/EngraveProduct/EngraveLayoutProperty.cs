/*
 * Property record holding only PropertyId, which is -1 until a collection assigns one; Clone
 * copies just that id.
 */
using System.Windows;
using DataPool.Common;

namespace DataPool.Product.EngraveProduct {
	public class EngraveLayoutProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public EngraveLayoutProperty()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new EngraveLayoutProperty()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
