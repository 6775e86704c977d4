/*
 * Looks up the pooled text graphic properties whose PropertyId matches any given id, grouped in id
 * order, and returns null instead of an empty sequence when none match.
 */
using DataPool;
using DataPool.Graphic.VectorGraphic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalvaVan.Queries
{
	/// <summary>
	/// GraphicTextクラス。
	/// </summary>
	public class GraphicText
	{
		/// <summary>
		/// プロパティリストより該当する文字図形プロパティを探す
		/// </summary>
		/// <param name="property_ids"></param>
		/// <returns>文字図形プロパティ</returns>
		public static IEnumerable<TextGraphicProperty> Get(IEnumerable<int> property_ids)
		{
			// The query is deferred, so the pool is scanned again on each enumeration.
			var texts = property_ids.SelectMany(x => DataPool.DataPool.Instance.TextGraphicProperties.Where(y => y.PropertyId == x));
			if (texts.Count() == 0) return null;

			return texts;
		}
	}
}
