using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using GalvaVan.Utilities;


namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
	/// <summary>
	///    ギャップを揃える
	/// </summary>
	public abstract class TBLRGapViewModel : TorvaTroDataModel 
	{
		/// <summary>
		///    インチ系にかどうか
		/// </summary>
		private bool _isInch;
		/// <summary>
		/// Millimetres per inch; Gap is kept in millimetres whatever unit the user types.
		/// </summary>
		private const double inchNum = 25.4d;
		/// <summary>
		///    オブジェクトとオブジェクトの間のギャップ
		/// </summary>
		protected double _gap;
		
		/// <summary>
		///    整列エクスキュート
		/// </summary>
		public abstract void AlignExecute();

		/// <summary>
		///    ギャップ
		/// </summary>
		public double Gap
		{
			get { return _isInch ? _gap / inchNum : _gap;}
			// Kept in millimetres; inch input is converted on write and back on read.
			set { if (_isInch) value *= inchNum; _gap = value;}
		}

		/// <summary>
		///    インチ系かどうか
		/// </summary>
		public bool IsInchUnit
		{
			get { return _isInch; }
			set { _isInch = value;}
		}

		/// <summary>
		///    コレクションを作成
		/// </summary>
		/// <returns> 作成したコレクション</returns>
		protected List<KeyValuePair<Rect,XElement>> MakeObjectCollection()
		{
			var obs = MasterDesignViewModel.GetInstance().SelectedDocument;
			// Null, not an empty list, tells callers there is nothing to align.
			if (obs.Count < 1) return null;
			var dic = new List<KeyValuePair<Rect, XElement>>();
			
			foreach (var xe in obs)
			{
				// A grouped shape is replaced by its group element, so the group moves as one
				// item.
				if (xe.IsGrouping())
				{
					var g = xe.GetGroupElement();
					var p = new KeyValuePair<Rect,XElement>(g.CalcuateXBoundary(),g);
					// Several selected members of one group would otherwise add the same group
					// twice.
					if (g != null && !dic.Any(x => x.Value == g))
						dic.Add(p);
				}
				else
				{
					// Shapes with identical bounds, such as a copy pasted in place, each keep their own
					// entry.
					dic.Add(new KeyValuePair<Rect,XElement>(xe.CalcuateXBoundary(),xe));
				}
			}
			return dic;
		}
	}
}
