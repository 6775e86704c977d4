/*
 * Collection of DesignTemplateEntity items using the inherited id-managed list operations.
 */
using DataPool.Common;

namespace DataPool.Content {
	public class DesignTemplateEntities : TorvaTroProperties<DesignTemplateEntity>
	{
		public DesignTemplateEntities()
		{
		}
	}
}
