/*
 * Property entry carrying only PropertyId, which starts at -1; Clone returns a new instance with
 * the same id.
 */
using DataPool.Common;

namespace DataPool.Content
{
	public class ProjectTemplateEntity : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public ProjectTemplateEntity()
		{
			this.PropertyId = -1;
		}
		public IRWorksProperty Clone()
		{
			return new ProjectTemplateEntity() {
				PropertyId = this.PropertyId,
			};
		}

	}
}
