/*
 * Describes one medium: name, id, roll flag, size, thickness, and a bit set of output capabilities
 * that the Can* methods read.
 */
using System.Collections.Specialized;
using System.Windows;
using DataPool.Common;

namespace DataPool.Media
{
	public class MediaSpec : IRWorksProperty
	{
		public int PropertyId { get; set; }
		/// <summary>
		/// Each mask is a single bit, so the BitVector32 indexer tests that bit. For Capability =
		/// new BitVector32(5), CanInkjetPrint and CanSheetCut return true and CanUvPrint returns
		/// false.
		/// </summary>
		public static int BmMcInkjetPrint = 1;	// インクジェット出力可能
		public static int BmMcUvPrint = 2;		// UV出力可能
		public static int BmMcSheetCut = 4;		// シート出力可能
		public static int BmMcImpactPrint = 8;	// 印字出力可能
		public static int BmMcEngrave = 16;		// 彫刻出力可能
		public static int BmMcMill = 32;		// ミル可能(彫刻＋カット)
		public string Name { get; set; }
		public int MediaId { get; set; }
		public BitVector32 Capability { get; set; }	// 可能性．1:インクジェット出力，2:UV印刷出力，4:シートカット，8:印字出力, 16:彫刻，32:彫刻＋カット
		public bool CanInkjetPrint()
		{
			return Capability [BmMcInkjetPrint];
		}
		public bool CanUvPrint()
		{
			return Capability [BmMcUvPrint];
		}
		public bool CanSheetCut()
		{
			return Capability [BmMcSheetCut];
		}
		public bool CanImpactPrint()
		{
			return Capability [BmMcImpactPrint];
		}
		public bool CanEngrave()
		{
			return Capability [BmMcEngrave];
		}
		public bool CanMill()
		{
			return Capability [BmMcMill];
		}
		public bool IsRoll { get; set; }
		public Size Size { get; set; }
		public double Thickness { get; set; }

    	public MediaSpec()
		{
			PropertyId = -1;
			Name = "";
			MediaId = 0;
			// All capability bits start cleared, so every Can* method returns false until
			// Capability is set.
			Capability = new BitVector32 (0);
			IsRoll = true;
			Size = new Size (0, 0);
			Thickness = 0;
		}
		public IRWorksProperty Clone()
		{
			// BitVector32 is a struct, so the copy's Capability is independent of this one.
			return new MediaSpec {
				PropertyId = this.PropertyId,
				Name = this.Name,
				MediaId = this.MediaId,
				Capability = new BitVector32 (this.Capability),
				IsRoll = this.IsRoll,
				Size = this.Size,
				Thickness = this.Thickness,
			};
		}
	}
}
