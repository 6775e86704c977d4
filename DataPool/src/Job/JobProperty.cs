/*
 * Defines JobProperty, an id-only record with PropertyId starting at -1, its Clone, and the
 * JobProperties collection.
 */
using System.Windows;

namespace DataPool.Job
{
	using Common;
	using OutputProfile;

	public class JobProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public JobProperty()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new JobProperty() { PropertyId = this.PropertyId };
		}
	}

	public class JobProperties : TorvaTroProperties<JobProperty>
	{
	}
}
