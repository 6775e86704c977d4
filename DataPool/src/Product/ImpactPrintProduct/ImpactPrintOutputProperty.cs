/*
 * Property record holding only PropertyId, which stays -1 until a collection assigns one; Clone
 * copies just that id.
 */
using System.Windows;
using DataPool.Common;

namespace DataPool.Product.ImpactPrintProduct {
	public class ImpactPrintOutputProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public ImpactPrintOutputProperty()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new ImpactPrintOutputProperty()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
