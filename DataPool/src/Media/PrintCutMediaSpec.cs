/*
 * Describes print-and-cut media by id and material type, copies both fields in Clone, and provides
 * a TorvaTroProperties collection type.
 */
using DataPool.Common;

namespace DataPool.Media
{
    public class PrintCutMediaSpec : IRWorksProperty
    {
        public enum MaterialTypeEnum
        {
            /// <summary>
            /// Numbering starts at 1, so the members run from 1 to 10 and the enum's default value
            /// 0 matches no member; the constructor therefore sets Paper rather than leaving 0.
            /// </summary>
            Paper = 1,
            PhotoSemiGlossyPaper, // 艺术相片纸
            VinylChloride,        // 聚氯乙烯
            GlossyVinylChloride,  // 有光聚氯乙烯
            Tarpaulin,            // 布
            GlossyPET,            // 有光聚酯
            MattPET,              // 哑光聚酯
            ClearPET,             // 透明聚酯
            ElectricSpectacularFilm,  // 电力胶
            ThermalTransferPrintSheet,// 热转印纸

        }

        public int PropertyId { get; set; }

        public MaterialTypeEnum MaterialType { get; set; }

        public PrintCutMediaSpec()
        {
            PropertyId = -1;
            MaterialType = MaterialTypeEnum.Paper;
        }

        public IRWorksProperty Clone()
        {
            PrintCutMediaSpec spec = new PrintCutMediaSpec();
            spec.PropertyId = PropertyId;
            spec.MaterialType = MaterialType;

            return spec;
        }
    }

    public class PrintCutMediaSpecs : TorvaTroProperties<PrintCutMediaSpec>
    {
    }
}
