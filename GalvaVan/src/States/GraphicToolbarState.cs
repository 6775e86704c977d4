namespace GalvaVan.States
{
	/// <summary>
	/// GraphicToolbarStateクラス。図形ツールバーの状態を管理する。
	/// </summary>
	public static class GraphicToolbarState
	{
		/// <summary>
		/// Tool state values; Change stores any int without checking it against this list.
		/// </summary>
		public const int NON = 0;
		public const int SELECTION = 1;
		public const int DRAW_TEXT = 2;
		public const int DRAW_RECTANGLE = 3;
		public const int DRAW_ELLIPSE = 4;
		public const int DRAW_POLYGON = 5;
		public const int DRAW_STAR = 6;
		public const int DRAW_POLYLINE = 7;
		public const int DRAW_CURVE = 8;
		public const int DRAW_FREEHAND = 9;
		public const int EDIT_POINT = 10;

		/// <summary>
		/// Names the graphics use for the tool states above.
		/// </summary>
		public static class Mode
		{
			public const int EditCurve = EDIT_POINT;
		}

		/// <summary>
		/// What a click on a curve does in a tool state: resize in selection, point edit in point edit.
		/// </summary>
		public static class Values
		{
			public const int Resize = SELECTION;
			public const int EditPoint = EDIT_POINT;
		}

		/// <summary>
		/// ステータス定数
		/// </summary>
		private static int _state;

		/// <summary>
		/// ステータス値を変更する。
		/// </summary>
		/// <param name="state">ステータス定数</param>
		/// <returns></returns>
		public static void Change(int state)
		{
			_state = state;
		}

		/// <summary>
		/// 現在のステータスを返す
		/// </summary>
		/// <returns></returns>
		public static int Current()
		{
			return _state;
		}

		/// <summary>
		/// 図形編集状態かを返す
		/// </summary>
		/// <returns></returns>
		public static bool IsEditPointMode()
		{
			bool result = false;
			// True only while point editing is active; drawing tools and selection give false.
			if (Current() == EDIT_POINT)
			{
				result = true;
			}
			return result;
		}
	}
}
