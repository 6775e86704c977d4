/*
 * Property record holding only PropertyId, -1 until a collection assigns one; Clone copies just
 * that id.
 */
using System.Windows;
using DataPool.Common;

namespace DataPool.Content {
	public class DesignTemplateEntity : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public DesignTemplateEntity()
		{
			PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new DesignTemplateEntity()
			{
				PropertyId = this.PropertyId,
			};
		}
	}
}
