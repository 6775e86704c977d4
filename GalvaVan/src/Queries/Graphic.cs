/*
 * Static helpers over the DataPool singleton's graphic properties. Get looks properties up by id.
 * Create and Copy pass a MakeId value to GraphicProperties, then register the resulting id in the
 * two typed collections passed in. Delete runs a per-type delete delegate before removing the
 * property. MakeId draws on ids from the fixed-layer, flexible-layer, group and graphic
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalvaVan.Dictionary;
using GalvaVan.Utilities;

using DataPool;
using DataPool.Common;
using DataPool.Graphic;
using DataPool.Project;

namespace GalvaVan.Queries
{
	public class Graphic
	{
		public static IEnumerable<GraphicProperty> Get(IEnumerable<int> property_ids)
		{
			// Results follow the order of property_ids, and a repeated id yields its property
			// twice. The query is deferred, so it is re-run each time it is enumerated.
			var query = from x in property_ids
						from y in DataPool.DataPool.Instance.GraphicProperties
						where y.PropertyId == x
						select y;

			if(query.Count() == 0)
			{
				// No match returns null rather than an empty sequence, so callers must check for
				// null.
				return null;
			}
			else
			{
				return query;
			}
		}

		public static int Create<T1, T2, T3, T4>(T2 middle, T4 concrete)
					where T1 : IRWorksProperty, new()
					where T2 : TorvaTroProperties<T1>
					where T3 : IRWorksProperty, new()
					where T4 : TorvaTroProperties<T3>
		{
			// The id returned by GraphicProperties, not the MakeId value itself, is the one
			// registered in middle and concrete.
			int propertyid = DataPool.DataPool.Instance.GraphicProperties.AddProperty(MakeId()).PropertyId;
			middle.AddProperty(propertyid);
			concrete.AddProperty(propertyid);
			return propertyid;
		}

		public static int Copy<T1, T2, T3, T4>(T2 middle, T4 concrete, int propertyid)
			where T1 : IRWorksProperty, new()
			where T2 : TorvaTroProperties<T1>
			where T3 : IRWorksProperty, new()
			where T4 : TorvaTroProperties<T3>
		{
			int new_propertyid = DataPool.DataPool.Instance.GraphicProperties.CopyProperty(propertyid, MakeId()).PropertyId;

			//作図プロパティクラスにIDを登録
			middle.CopyProperty(propertyid, new_propertyid);

			//図形保持クラスにIDを登録
			concrete.CopyProperty(propertyid, new_propertyid);

			//IDを返す
			return new_propertyid;			
		}

		public static void Delete(int id)
		{
			//作図プロパティクラスのインスタンスの取得
			var property = DataPool.DataPool.Instance.GraphicProperties.FindProperty(id);

			//作図プロパティの種類に対応するデリゲートを実行
			DeleteGraphicDictionary.Instance[property.GraphicTypeName](id);

			//作図プロパティクラスからIDを最後に削除
			DataPool.DataPool.Instance.GraphicProperties.DeleteProperty(id);
		}

		internal static int MakeId()
		{
			// All four id sets go into one list, so PropertyIdUtility.MakeId receives every id in
			// use across these property kinds.
			List<int> propertyids = new List<int>();

			//配置プロパティクラスからＩＤを取得
			propertyids.AddRange(from x in DataPool.DataPool.Instance.FixedLayerProperties
								 select x.PropertyId);

			//フレキシブルプロパティクラスからＩＤを取得
			propertyids.AddRange(from x in DataPool.DataPool.Instance.FlexibleLayerProperties
								 select x.PropertyId);

			//グループプロパティクラスからＩＤを取得
			propertyids.AddRange(from x in DataPool.DataPool.Instance.GroupProperties
								 select x.PropertyId);

			//作図プロパティクラスからＩＤを取得
			propertyids.AddRange(from x in DataPool.DataPool.Instance.GraphicProperties
								 select x.PropertyId);

			//作図オブジェクトの一意なIDを作成
			return Math.Abs(PropertyIdUtility.MakeId(propertyids));
		}
	} // class Graphic
} // namespace GalvaVan.Queries
