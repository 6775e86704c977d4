/*
 * Collection type for ProjectTemplateEntity items, with all behaviour inherited from
 * TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Content
{
	public class ProjectTemplateEntities : TorvaTroProperties<ProjectTemplateEntity>
	{
	}
}
