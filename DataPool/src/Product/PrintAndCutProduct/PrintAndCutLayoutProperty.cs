/*
 * Print-and-cut layout settings: an id plus overprint, a return-to-origin switch and ids for page
 * interval, media type, ink mode and dry time. The constructor sets the id to -1, and Clone builds
 * a new instance carrying every value.
 */
using DataPool.Common;

namespace DataPool.Product.PrintAndCutProduct
{
    /// <summary>
    /// Description: プリント＆カット製品に依存するプロパティ
    /// </summary>
    public class PrintAndCutLayoutProperty : IRWorksProperty
    {
        public int PropertyId { get; set; }
        public int OverPrint { get; set; }
        public bool IsBackToOriginAfterPrint { get; set; }
        public int PageIntervalID { get; set; }
        public int MediaTypeID { get; set; }
        public int InkModeID { get; set; }
        public int DryTimeID { get; set; }
        
        /// <summary>
        /// Only PropertyId and DryTimeID are set here; OverPrint and the other ids start at the int
        /// default of 0, and IsBackToOriginAfterPrint starts false.
        /// </summary>
        public PrintAndCutLayoutProperty()
        {
			this.PropertyId = -1;
			this.DryTimeID = 0;
        }
        /// <summary>
        /// 自身の複製
        /// </summary>
        public IRWorksProperty Clone()
        {
            // The copy carries every field of this instance.
            return new PrintAndCutLayoutProperty() {
                PropertyId = this.PropertyId,
                OverPrint = this.OverPrint,
                IsBackToOriginAfterPrint = this.IsBackToOriginAfterPrint,
                PageIntervalID = this.PageIntervalID,
                MediaTypeID = this.MediaTypeID,
                InkModeID = this.InkModeID,
				DryTimeID = this.DryTimeID
            };
        }
    }
}
