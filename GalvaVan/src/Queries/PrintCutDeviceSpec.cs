/*
 * Looks up a device spec in the shared DataPool by PropertyId, returning the first match, or null
 * when none matches.
 */
using System;
using System.Linq;

using DataPool;
using DataPool.Device.PrintCutDevice;


namespace GalvaVan.Queries
{
	public class PrintCutDeviceSpec
	{
		public static DataPool.Device.PrintCutDevice.PrintCutDeviceSpec Get(int id)
		{
			var listData = DataPool.DataPool.Instance.PrintCutDeviceSpecs.Where(y => y.PropertyId == id);
			if (listData.Count() == 0)
			{
				return null;
			}
			return listData.First();
		}
	}
}
