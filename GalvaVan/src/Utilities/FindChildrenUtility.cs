using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace GalvaVan.Utilities
{
	/// <summary>
	/// FindChildrenUtilityクラス。
	/// </summary>
	public class FindChildrenUtility
	{
		/// <summary> 条件に合致する最初のノードを返す 
		/// <param name="obj">目的のオブジェクトの親 </param>
		/// <param name="func">引数 objにて指定した物の子の中で検索するための条件式 </param>
		/// <returns> 条件に合致する最初のオブジェクトを返す。</returns>
		/// </summary> 
		public static DependencyObject Find(DependencyObject obj, Func<object, bool> func)
		{
			DependencyObject result = null;
			CyclicFind(0, obj, func, out result);
			return result;
		}

		private static void CyclicFind(int level, DependencyObject obj, Func<object, bool> func, out DependencyObject result)
		{
			result = null;
			foreach (var item in GetVisualChildren(obj))
			{
				// 必要なら出力する。
				var type = item.ToString();
				// 目的の条件を満たした場合は終了。
				if (func(item))
				{
					result = item as DependencyObject;
					return;
				}
				// DependencyObjectであり子がいるなら再帰で深く検索を行う。
				CyclicFind(level + 1, item as DependencyObject, func, out result);
				if (result != null)
				{
					return;
				}
			}
		}

		/// <summary>
		/// VisualTreeを出力する
		/// <param name="obj">目的のオブジェクトの親 </param>
		/// </summary> 
		public static void PrintVisualTree(DependencyObject obj)
		{
			CyclicPrintVisualTree(0, obj);
		}

		private static void CyclicPrintVisualTree(int level, DependencyObject obj)
		{
			PrintObject(level, obj);
			foreach (var item in GetVisualChildren(obj))
			{
				if (item is DependencyObject)
				{
					CyclicPrintVisualTree(level + 1, item as DependencyObject);
				}
				else
				{
					// XamlもしくはTextの特別な情報を見る
					PrintObject(level + 1, item);
				}
			}
		}

		private static IEnumerable<object> GetVisualChildren(DependencyObject obj)
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
			{
				yield return VisualTreeHelper.GetChild(obj, i);
			}
		}

		private static void PrintObject(int level, object obj)
		{
			#if DEBUG
			var info = string.Format("Level{0} {1}", level, obj.GetType());
			System.Diagnostics.Debug.WriteLine(info);
			#endif
		}
	}
}
