using System.Windows.Input;

namespace GalvaVan.Utilities
{
	public class KeyInputUtility
	{
		/// <summary>
		/// Functionキーの下降状態
		/// </summary>
		/// <returns>
		/// true キー押下
		/// false キー非押下
		/// </returns>
		public static bool IsFunction4Down()
		{
			return Keyboard.IsKeyDown(Key.F4);
		}

		/// <summary>
		/// Functionキーの下降状態
		/// </summary>
		/// <returns>
		/// true キー押下
		/// false キー非押下
		/// </returns>
		public static bool IsFunction1Down()
		{
			return Keyboard.IsKeyDown(Key.F1);
		}

		/// <summary>
		/// Eキーの下降状態
		/// </summary>
		/// <returns>
		/// true キー押下
		/// false キー非押下
		/// </returns>
		public static bool IsEDown()
		{
			return Keyboard.IsKeyDown(Key.E);
		}

		/// <summary>
		/// Fキーの下降状態
		/// </summary>
		/// <returns>
		/// true キー押下
		/// false キー非押下
		/// </returns>
		public static bool IsFDown()
		{
			return Keyboard.IsKeyDown(Key.F);
		}

		/// <summary>
		/// Hキーの下降状態
		/// </summary>
		/// <returns>
		/// true キー押下
		/// false キー非押下
		/// </returns>
		public static bool IsHDown()
		{
			return Keyboard.IsKeyDown(Key.H);
		}

		/// <summary>
		/// Sキーの下降状態
		/// </summary>
		/// <returns>
		/// true キー押下
		/// false キー非押下
		/// </returns>
		public static bool IsSDown()
		{
			return Keyboard.IsKeyDown(Key.S);
		}

		/// <summary>
		/// Pキーの下降状態
		/// </summary>
		/// <returns>
		/// true キー押下
		/// false キー非押下
		/// </returns>
		public static bool IsPDown()
		{
			return Keyboard.IsKeyDown(Key.P);
		}

		/// <summary>
		/// Wキーの下降状態
		/// </summary>
		/// <returns>
		/// true キー押下
		/// false キー非押下
		/// </returns>
		public static bool IsWDown()
		{
			return Keyboard.IsKeyDown(Key.W);
		}

		/// <summary>
		/// Altキーの下降状態
		/// </summary>
		/// <returns>
		/// true
		/// false
		/// </returns>
		public static bool IsAltDown()
		{
			var ksL = Keyboard.GetKeyStates(Key.LeftAlt);
			var ksR = Keyboard.GetKeyStates(Key.RightAlt);

			return IsLeftRightDown(ksL, ksR);
		}

		/// <summary>
		/// Ctrlキーの押下状態
		/// </summary>
		/// <returns>
		/// true
		/// false
		/// </returns>
		public static bool IsCtrlDown()
		{
			// The right key is read first, but the result is an OR of both sides, so order does
			// not matter.
			var ksR = Keyboard.GetKeyStates(Key.RightCtrl);
			var ksL = Keyboard.GetKeyStates(Key.LeftCtrl);

			return IsLeftRightDown(ksL,ksR);
		}

		/// <summary>
		/// Shiftの押下状態
		/// </summary>
		/// <returns>
		/// true
		/// false
		/// </returns>
		public static bool IsShiftDown()
		{
			var ksR = Keyboard.GetKeyStates(Key.RightShift);
			var ksL = Keyboard.GetKeyStates(Key.LeftShift);

			return IsLeftRightDown(ksL, ksR);
		}

		/// <summary>
		/// Determines whether this instance is left right down the specified left right.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is left right down the specified left right; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="left">Left.</param>
		/// <param name="right">Right.</param>
		public static bool IsLeftRightDown(KeyStates left, KeyStates right)
		{
			var isFlg = false;

			// Bit 0x1 of KeyStates is Down; the Toggled bit 0x2 is ignored, so a toggled but
			// released key reads as not pressed.
			if (((byte)left & 0x1) == 1 || ((byte)right & 0x1) == 1)
			{
				isFlg = true;
			}

			return isFlg;
		}

		/// <summary>
		/// Gets the shift key state.
		/// </summary>
		/// <returns>The shift key state.</returns>
		public static KeyStates GetShiftKeyState()
		{
			var ksR = Keyboard.GetKeyStates(Key.RightShift);
			var ksL = Keyboard.GetKeyStates(Key.LeftShift);

			// The left key's state wins when it is down; otherwise the right key's state is
			// returned even if neither is down.
			if (((byte)ksL & 0x1) == 1)
			{
				return ksL;
			}
			return ksR;
		}
	}
}
