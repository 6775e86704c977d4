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
		protected Dictionary<Rect,XElement> MakeObjectCollection()
		{
			var obs = MasterDesignViewModel.GetInstance().SelectedDocument;
			// Null, not an empty dictionary, tells callers there is nothing to align.
			if (obs.Count < 1) return null;
			var dic = new Dictionary<Rect, XElement>();
			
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
					if (g != null && !dic.Values.Contains(g))
						dic.Add(p.Key,p.Value);
				}
				else
				{
					// Dictionary.Add throws if two shapes have identical bounds, since the
					// bounding rect is the key.
					dic.Add(xe.CalcuateXBoundary(),xe);
				}
			}
			return dic;
		}
	}
}
