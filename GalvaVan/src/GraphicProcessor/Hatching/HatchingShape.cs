using System;
using System.Collections.Concurrent;
using GalvaVan.Graphic;

namespace GraphicProcessor.Hatching
{
	// ハッチングエリアクラス
	[Serializable]
	internal class HatchingShape : PolySides2d<HatchingOutline, Side2d>
	{
		// コンストラクタ
		public HatchingShape() {}
	}
}
