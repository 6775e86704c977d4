/*
 * Holds a sheet-cut blade spec made of an id and an offset amount, which Clone copies into a new
 * instance, and a TorvaTroProperties collection type for it.
 */
using DataPool.Common;

namespace DataPool.Blade.SheetCutBlade
{
    public class SheetCutBladeSpec : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public double OffsetAmount { get; set; }

        public SheetCutBladeSpec()
        {
            PropertyId = -1;
            OffsetAmount = 1.0;
        }

        public IRWorksProperty Clone()
        {
            // Both fields are value types, so the copy shares nothing with its source.
            SheetCutBladeSpec spec = new SheetCutBladeSpec();
            spec.PropertyId = PropertyId;
            spec.OffsetAmount = OffsetAmount;

            return spec;
        }
    }

    public class SheetCutBladeSpecs : TorvaTroProperties<SheetCutBladeSpec>
    {
    }
}
