/*
 * Holds the dimensions of one milling blade as a cloneable property, and declares a collection
 * type for such blades. The constructor fills every field with a default, and Clone copies each
 * field into a fresh instance, so edits to the copy never reach the source.
 */
using DataPool.Common;

namespace DataPool.Blade.MillBlade
{
    public class MillBladeSpec : IRWorksProperty
    {
        /// <summary>
        /// Members start at 1, so a value of 0 matches no named shape; the constructor sets
        /// Straight so a new spec never holds that value.
        /// </summary>
        public enum BladeTypeEnum
        {
            Straight = 1,
            Ball = 2,
            Tapered = 3,
            Radius = 4,
            Oval = 5,
            Drill = 6
        }

        public int PropertyId { get; set; }                 // プロパティＩＤ

        public BladeTypeEnum BladeType { get; set; }       //刃物形状

        public double BladeDiameter { get; set; }         //刃物直径

        public double TipAngle { get; set; }             //刃先角度

        public double BladeLength { get; set; }           //刃長

        public double AvailableLength { get; set; }       //加工可能長

        public double NeckAngle { get; set; }           //ネック部角度

        public double ShankDiameter { get; set; }       //シャンク部直径

        public double OverallLength { get; set; }       //刃物長 

        /// <summary>
        /// Defaults describe a straight blade of diameter 3.0 with cutting length 5.0, usable
        /// length 10.0, shank 6.0 and overall length 60.0; PropertyId starts at -1.
        /// </summary>
        public MillBladeSpec()
        {
            this.PropertyId = -1;
            this.BladeType = BladeTypeEnum.Straight;
            this.BladeDiameter = 3.0;
            this.TipAngle = 0.0;
            this.BladeLength = 5.0;
            this.AvailableLength = 10.0;
            this.NeckAngle = 30.0;
            this.ShankDiameter = 6.0;
            this.OverallLength = 60.0;
        }

        /// <summary>
        /// Every field is a value type, so plain assignment gives a fully independent copy,
        /// PropertyId included.
        /// </summary>
        public IRWorksProperty Clone()
        {
            MillBladeSpec property = new MillBladeSpec();

            property.PropertyId = this.PropertyId;
            property.BladeType = this.BladeType;
            property.BladeDiameter = this.BladeDiameter;
            property.TipAngle = this.TipAngle;
            property.BladeLength = this.BladeLength;
            property.AvailableLength = this.AvailableLength;
            property.NeckAngle = this.NeckAngle;
            property.ShankDiameter = this.ShankDiameter;
            property.OverallLength = this.OverallLength;

            return property;
        }
    }

    public class MillBladeSpecs : TorvaTroProperties<MillBladeSpec>
    {
    }
}
