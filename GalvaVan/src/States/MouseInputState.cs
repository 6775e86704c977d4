namespace GalvaVan.States
{
	/// <summary>
	/// Tracks one process-wide mouse tool, shared by every caller with no locking; the state starts
	/// as NON.
	/// </summary>
	public class MouseInputState
	{
		public const int NON = 0;
		public const int PAN = 1;
		public const int ZOOM = 2;
		public const int DRAW_BASIC = 3;
		public const int DRAW_CURVE = 4;
		public const int DRAW_TEXT = 5;
		public const int MULTI_SELECT = 6;

		/// <summary>
		/// Names the graphics use for the states above: the text tool places the caret in a text.
		/// </summary>
		public static class Mode
		{
			public const int EditCaret = DRAW_TEXT;
		}

		private static int _state = 0;

		/// <summary>
		/// Any int is accepted, not only the constants above, and is returned unchanged.
		/// </summary>
		public static int Change(int state)
		{
			_state = state;
			return _state;
		}

		public static int Current()
		{
			return _state;
		}
	}
}
