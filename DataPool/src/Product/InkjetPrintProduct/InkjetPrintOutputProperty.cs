/*
 * Property record holding only PropertyId, which stays -1 until a collection assigns one; Clone
 * copies just that id.
 */
using System.Windows;
using DataPool.Common;

namespace DataPool.Product.InkjetPrintProduct {
	public class InkjetPrintOutputProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public InkjetPrintOutputProperty()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new InkjetPrintOutputProperty()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
