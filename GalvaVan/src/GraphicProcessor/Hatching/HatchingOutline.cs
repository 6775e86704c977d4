using System;
using System.Collections.Concurrent;
using GalvaVan.Graphic;

namespace GraphicProcessor.Hatching
{
	// 境界線クラス
	[Serializable]
	internal class HatchingOutline : PolySide2d<Side2d>
	{
		// コンストラクタ
		public HatchingOutline() {}
	}
}
