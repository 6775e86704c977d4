/*
 * Spaces the selected shapes, or the groups holding them, left to right in order of their current
 * left bounds. The leftmost item stays put, and each later one starts a fixed gap after the
 * previous right edge.
 */
using System;
using System.Linq;
using System.Windows;
using GalvaVan.Utilities;



namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
	/// <summary>
	///   ギャップを整列
	/// </summary>
	public class LRGapViewModel : TBLRGapViewModel
	{
		/// <summary>
		///    整列するワークメソッド
		/// </summary>
		public override void AlignExecute()
		{
			var dic = MakeObjectCollection();
			if (dic == null)
				return;
			var items = from x in dic orderby x.Key.Left select x;

			double value = 0;
			foreach (var item in items)
			{
				// A value of 0 means nothing is placed yet, so the leftmost item only sets the
				// next start: left 10, width 40 and gap 5 give 55.
				if (value == 0)
				{
					value = item.Key.Left + item.Key.Width + _gap;
				}
				else
				{
					//取得直して
					var topleft = item.Value.GetXElementTopLeft();
					double left = value;
					// Stored position and bounds can differ, and the difference keeps the bounds
					// edge on value: value 55, bounds left 30 and stored X 32 give 57.
					if (item.Key.Left != topleft.X)
					{
						left += topleft.X - item.Key.Left;
					}

					var org = item.Value.GetXElementTopLeft();
					item.Value.SetXElementLeft(left);
					var x = item.Value;
					//グループ要素は内包している要素にも適応
					if (x.Name.LocalName == "Group")
					{
						double offset = left - org.X;//Xの場合はXにします
						foreach (var e in x.GetGroupWrapedElments())
						{
							e.GetXElementTopLeft();
							e.OffsetXElementTopLeft(new Point(offset, 0));
						}
					}

					value += item.Key.Width;
					value += _gap;
				}
			}

		}
	}
}
