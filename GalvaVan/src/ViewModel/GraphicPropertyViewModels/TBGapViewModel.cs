/*
 * Spaces the selected shapes, or the groups holding them, top to bottom in order of their current
 * top bounds. The topmost item stays put, and each later one starts a fixed gap below the previous
 * bottom edge.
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
	public class TBGapViewModel : TBLRGapViewModel
	{
		/// <summary>
		///    整列するワークメソッド
		/// </summary>
		public override void AlignExecute()
		{
			var dic = MakeObjectCollection();
			if (dic == null) return;
			
			var items = from x in dic orderby x.Key.Top select x;

			double value = 0;
			foreach (var item in items)
			{
				// A value of 0 means nothing is placed yet, so the topmost item only sets the next
				// start: top 10, height 40 and gap 5 give 55.
				if (value == 0)
				{
					value = item.Key.Top + item.Key.Height + _gap; 
				}
				else
				{
					//取得直して

					var topleft = item.Value.GetXElementTopLeft();
					double top = value;
					// Stored position and bounds can differ, and the difference keeps the bounds
					// edge on value: value 55, bounds top 30 and stored Y 32 give 57.
					if (item.Key.Top != topleft.Y)
					{
						top += topleft.Y - item.Key.Top;
					}

					var org = item.Value.GetXElementTopLeft();
					item.Value.SetXElementTop(top);
					
					//グループ要素は内包している要素にも適応
					var x = item.Value;
					if (x.Name.LocalName == "Group")
					{
						double offset = top - org.Y;//Xの場合はXにします
						foreach (var e in x.GetGroupWrapedElments())
						{
							e.GetXElementTopLeft();
							e.OffsetXElementTopLeft(new Point(0, offset));
						}
					}
					
					value += item.Key.Height;
					value += _gap;
				}
			}
		}
	}
}
