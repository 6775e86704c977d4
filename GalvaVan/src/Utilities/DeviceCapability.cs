/*
 * Collects the device specs whose PropertyId matches any given id and ORs their Capability masks
 * together. It returns the positions of the set bits among the lowest five, or null when no spec
 * matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GalvaVan.Utilities
{
	/// <summary>
	/// DeviceCapabilityクラス。
	/// </summary>
	public class DeviceCapability
	{
		private static DataPool.Project.ProjectProperties projects = DataPool.DataPool.Instance.ProjectProperties;
		private static DataPool.Process.ProcessProperties processes = DataPool.DataPool.Instance.ProcessProperties;
		private static DataPool.Product.Common.ProductProperties products = DataPool.DataPool.Instance.ProductProperties;
		private static DataPool.Device.Common.DeviceSpecs devicespecs = DataPool.DataPool.Instance.DeviceSpecs;

		/// <summary>
		/// IDを指定してデバイス情報リストを取得
		/// </summary>
		/// <param name="ids">ID</param>
		/// <returns></returns>
		public static List<int> Decode(IEnumerable<int> ids)
		{
			var specs = ids.SelectMany(x => devicespecs.Where(r => r.PropertyId == x));
			if (specs.Count() == 0) return null;

			int no = 0;
			// Example: masks 0b00101 and 0b10001 combine to 0b10101, and the BitArray, read from
			// bit 0, gives [0, 2, 4]. Bits 5 and above are dropped by the break.
			foreach (var item in specs) no |= item.Capability;
			var masks = new int[] { no };

			var list = new List<int>();
			var bitArray = new BitArray(masks);
			var j = 0;
			foreach (var flag in bitArray)
			{
				if (j == 5) break;
				if ((bool)flag) list.Add(j);
				j++;
			}
			return list;
		}
	}
}
