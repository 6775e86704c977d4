/*
 * Defines EngraveMediaSpec, a record holding only a PropertyId that starts at -1 and is copied by
 * Clone, plus its EngraveMediaSpecs collection.
 */
using System.Windows;
using System.Xml.Serialization;

namespace DataPool.Media
{
	using Common;
	using OutputProfile;

	public class EngraveMediaSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }

		public EngraveMediaSpec()
		{
			PropertyId = -1;
		}

		public IRWorksProperty Clone()
		{
			return new EngraveMediaSpec() { PropertyId = this.PropertyId };
		}
	}

	public class EngraveMediaSpecs : TorvaTroProperties<EngraveMediaSpec>
	{
	}
}
