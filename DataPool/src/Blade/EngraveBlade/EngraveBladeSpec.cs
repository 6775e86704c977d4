/*
 * Describes one engraving blade for storage in EngraveBladeSpecs: blade type, blade and shank
 * diameters, tip angle and lengths. The parameterless constructor fills defaults, and Clone copies
 * every field.
 */
using DataPool.Common;

namespace DataPool.Blade.EngraveBlade {
	/// <summary>
	/// x.propertyId: 図形の一意なID
	/// </summary>
	public class EngraveBladeSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public enum BladeTypeEnum { Lettering = 1, Parallel = 2, Marking = 3 }
		public BladeTypeEnum BladeType { get; set; }
		public double BladeDiameter { get; set; }
		public double TipAngle { get; set; }
		public double BladeLength { get; set; }
		public double AvailableLength { get; set; }
		public double ShankDiameter { get; set; }
   	 	public EngraveBladeSpec()
		{
			// -1 marks an unassigned id; AddProperty and CopyProperty replace -1 with a generated
			// one.
			PropertyId = -1;
			BladeType = BladeTypeEnum.Lettering;
			BladeDiameter = 0.3;
			TipAngle = 30;
			BladeLength = 5;
			AvailableLength = 5;
			ShankDiameter = 4.36;
		}
		public IRWorksProperty Clone()
		{
			// The copy keeps this PropertyId; CopyProperty overwrites it afterwards.
			return new EngraveBladeSpec {
				PropertyId = this.PropertyId,
				BladeType = this.BladeType,
				BladeDiameter = this.BladeDiameter,
				TipAngle = this.TipAngle,
				BladeLength = this.BladeLength,
				AvailableLength = this.AvailableLength,
				ShankDiameter = this.ShankDiameter,
			};
		}
	}
}
