/*
 * Defines two media spec types that carry only an integer PropertyId, set to -1 on construction
 * and copied by Clone into a new instance, plus a named collection type for each built on
 * TorvaTroProperties.
 */
using DataPool.Common;

namespace DataPool.Media
{
    /// <summary>
    /// Holds only PropertyId, starting at -1.
    /// </summary>
    public class ImpactPrintMediaSpec : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public ImpactPrintMediaSpec()
        {
            // A new instance reports -1 until a caller assigns PropertyId.
            PropertyId = -1;
        }

        public IRWorksProperty Clone()
        {
            // The copy is a separate object with only an int field, so changing its PropertyId
            // leaves the source unchanged.
            ImpactPrintMediaSpec property = new ImpactPrintMediaSpec();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    /// <summary>
    /// Adds no members; it only gives TorvaTroProperties closed over ImpactPrintMediaSpec its own
    /// type name.
    /// </summary>
    public class ImpactPrintMediaSpecs : TorvaTroProperties<ImpactPrintMediaSpec>
    {
    }

    /// <summary>
    /// Holds only PropertyId, starting at -1.
    /// </summary>
    public class ImpactPrintCutMediaSpec : IRWorksProperty
    {
        public int PropertyId { get; set; }

        public ImpactPrintCutMediaSpec()
        {
            PropertyId = -1;
        }
        /// <summary>
        /// Copies only PropertyId.
        /// </summary>
        public IRWorksProperty Clone()
        {
            ImpactPrintCutMediaSpec property = new ImpactPrintCutMediaSpec();
            property.PropertyId = this.PropertyId;
            return property;
        }
    }

    /// <summary>
    /// Same pattern as ImpactPrintMediaSpecs, for the cut spec type.
    /// </summary>
    public class ImpactPrintCutMediaSpecs : TorvaTroProperties<ImpactPrintCutMediaSpec>
    {
    }
}
