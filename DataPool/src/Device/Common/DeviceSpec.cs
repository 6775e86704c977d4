/*
 * Holds the device properties shared by every device kind: identity, capability and data-type and
 * command-set bit masks, resolutions, origin type, work-area bounds and feed-rate range. The
 * Is...Available methods each read one flag out of the two BitVector32 masks. Clone builds a copy
 * whose list, masks and work areas are separate objects.
 */
using DataPool.Common;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DataPool.Device.Common
{
	/// <summary>
	/// ドライバから受け取り、ジョブに設定する、
	/// 全デバイスに共通のデバイスプロパティ。
	/// </summary>
	public class DeviceSpec : IRWorksProperty
	{
		/// <summary>
		/// Capability flags are distinct powers of two (0x01 to 0x20), so several can be ORed into
		/// one int such as Capability.
		/// </summary>
		public static int BmDcInkjetPrint = 0x01;
		public static int BmDcUvPrint = 0x02;
		public static int BmDcSheetCut = 0x04;
		public static int BmDcImpactPrint = 0x08;
		public static int BmDcEngrave = 0x10;
		public static int BmDcMill = 0x20;

		public int PropertyId { get; set; }

		/*	タグ
			名称 */
		public string Name { get; set; }

		/*	pr_device_id
			機種ID */
		public int DeviceId { get; set; }

		/// <summary>
		/// The constructor sets no value here, so a new spec has Capability 0, and Clone copies the
		/// value as is.
		/// </summary>
		public int Capability { get; set; }

		/*	dt_type
			入力可能なデータ種(ビットマスク) */
		public static int BmDtRaster = 0x01;
		public static int BmDtVector = 0x02;
		public static int BmDtEngravePath = 0x04;
		public static int BmDtMillPath = 0x08;

		public BitVector32 AvailableDataType { get; set; }

		/// <summary>
		/// The BitVector32 int indexer treats its argument as a mask, not a bit position, and is
		/// true only when every bit of that mask is set; for example, data 0x05 makes raster and
		/// engrave path true and vector false.
		/// </summary>
		public bool IsRasterAvailable()
		{
			return this.AvailableDataType[BmDtRaster];
		}

		public bool IsVectorAvailable()
		{
			return this.AvailableDataType[BmDtVector];
		}

		public bool IsEngravePathAvailable()
		{
			return this.AvailableDataType[BmDtEngravePath];
		}

		public bool IsMillPathAvailable()
		{
			return this.AvailableDataType[BmDtMillPath];
		}

		/*	tcs_command_set_type
			対応するコマンドセット */
		public static int BmCsRdgl3 = 0x01;
		public static int BmCsRml1Mode1 = 0x10;
		public static int BmCsRml1Mode2 = 0x20;

		/// <summary>
		/// The command-set masks skip 0x02 to 0x08; with data 0x11, IsRdgl3Available and
		/// IsRml1Mode1Available are true and IsRml1Mode2Available is false.
		/// </summary>
		public BitVector32 CommandSet { get; set; }

		public bool IsRdgl3Available()
		{
			return this.CommandSet[BmCsRdgl3];
		}

		public bool IsRml1Mode1Available()
		{
			return this.CommandSet[BmCsRml1Mode1];
		}
		public bool IsRml1Mode2Available()
		{
			return this.CommandSet[BmCsRml1Mode2];
		}

		public List<int> Resolutions { get; set; }

		/*	pr_origin_type
			原点タイプ */
		public enum OriginTypeEnum
		{
			/// <summary>
			/// LeftTop is pinned to 1, so the members that follow are Center 2, LeftBottom 3 and
			/// Free 4; the value 0 matches no member.
			/// </summary>
			LeftTop = 1,
			Center, 
			LeftBottom,
			Free
		}

		public OriginTypeEnum OriginType { get; set; }

		public bool CanSetTargetArea { get; set; }

		/*	pr_min_work_area_x1-4
			最小ワーク領域 */
		public Point4d MinWorkArea { get; set; }

		/*	pr_max_work_area_x1-4
			最大ワーク領域
			(デバイスを表現 */
		public Point4d MaxWorkArea { get; set; }

		/*	pr_min_feed_rate
			最小抑え圧力 */
		public double MinFeedRate { get; set; }

		/*	pr_max_feed_rate
			最大抑え圧力 */
		public double MaxFeedRate { get; set; }

		public DeviceSpec()
		{
			PropertyId = -1;
			Name = "";
			DeviceId = 0;
			AvailableDataType = new BitVector32(0);
			CommandSet = new BitVector32(0);
			// Starts empty; Clone adds the values one by one, so the copy does not share this
			// list.
			Resolutions = new List<int>();
			OriginType = OriginTypeEnum.LeftTop;
			CanSetTargetArea = false;
			MinWorkArea = new Point4d();
			MaxWorkArea = new Point4d();
			MinFeedRate = 0;
			MaxFeedRate = 0;
		}

		public IRWorksProperty Clone()
		{
			DeviceSpec props = new DeviceSpec();

			props.PropertyId = PropertyId;
			props.Name = Name;
			props.DeviceId = DeviceId;
			props.Capability = Capability;
			// BitVector32 is a value type; the constructor copies the source's bits into the new
			// vector.
			props.AvailableDataType = new BitVector32(AvailableDataType);
			props.CommandSet = new BitVector32(CommandSet);
			foreach (int r in this.Resolutions) {
				props.Resolutions.Add(r);
			}
			props.OriginType = OriginType;
			props.CanSetTargetArea = CanSetTargetArea;
			// Each work area is built anew through the Point4d copy constructor rather than by
			// assigning the source reference.
			props.MinWorkArea = new Point4d(MinWorkArea);
			props.MaxWorkArea = new Point4d(MaxWorkArea);
			props.MinFeedRate = MinFeedRate;
			props.MaxFeedRate = MaxFeedRate;

			return props;
		}
	}
}
