using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalvaVan.Utilities
{
	using States = GalvaVan.States;
	using Thumb = GalvaVan.Thumbs;
	using TD = GalvaVan.Dictionary.TypeDictionary<System.Windows.UIElement, int>;

	/// <summary>
	/// Mouse input utility.
	/// </summary>
	public class MouseInputUtility
	{
		static MouseInputUtility()
		{
		}


		/// <summary>
		/// Remembers the first children collection passed in, so later calls with only a state can
		/// swap layers in the same panel.
		/// </summary>
		private static UIElementCollection preChildren;


		/// <summary>
		/// Initilize this instance.
		/// </summary>
		/// <returns>The initilize.</returns>
		public static void Initilize()
		{
			if (MouseInputUtility.preChildren != null)
			{
				// Takes the current tool layer out of the remembered panel and forgets the panel,
				// so the next call with a collection adopts a new one. The kept design page keeps
				// its adorner layer, so the tool is finalized first, as on a change of tool.
				if (TD.Instance.Create(States.MouseInputState.Current()) is Thumb.IThumbFinalize)
					(TD.Instance.Create(States.MouseInputState.Current()) as Thumb.IThumbFinalize).ThumbFinalize();
				MouseInputUtility.preChildren.Remove(TD.Instance.Create(States.MouseInputState.Current()));
				MouseInputUtility.preChildren = null;
			}
		}


		/// <summary>
		/// Changes the mouse input ui element. Windowsの場合はリングビューとデザインビューのレイヤーのオーバーレイの順序を入れ替える
		/// </summary>
		/// <returns>The mouse input ui element.</returns>
		/// <param name="state">State.</param>
		/// <param name="children">Children.</param>
		public static void ChangeMouseInputUIElement(int state, UIElementCollection children)
		{
			if (MouseInputUtility.preChildren == null)
			{
				MouseInputUtility.preChildren = children;
			}

			// The outgoing tool is finalized before its element is removed, so it can finish any
			// pending work while still in the tree.
			if (TD.Instance.Create(States.MouseInputState.Current()) is Thumb.IThumbFinalize)
			{
				(TD.Instance.Create(States.MouseInputState.Current()) as Thumb.IThumbFinalize).ThumbFinalize();
			}
			children.Remove(TD.Instance.Create(States.MouseInputState.Current()));

			// The state must change before the new element is looked up, because Create resolves
			// from the current state.
			States.MouseInputState.Change(state);

			// If the new element is already present it is not added a second time.
			if (children.Contains(TD.Instance.Create(States.MouseInputState.Current())))
			{
				return;
			}

			// States of zero or less go to the bottom of the overlay order and positive states go
			// on top, which sets which layer receives mouse input first.
			if (state <= 0)
			{
				children.Insert(0, TD.Instance.Create(States.MouseInputState.Current()));
			}
			else
			{

				children.Add(TD.Instance.Create(States.MouseInputState.Current()));
			}
		}


		/// <summary>
		/// Changes the mouse input ui element.
		/// プロパティパネルから呼び出される
		/// 既存のChildrenを使用してChildrenの入れ替えを行う
		/// </summary>
		/// <returns>The mouse input ui element.</returns>
		/// <param name="state">State.</param>
		public static void ChangeMouseInputUIElement(int state)
		{
			// Does nothing until a collection has been remembered by the overload taking children.
			if (MouseInputUtility.preChildren == null)
			{
				return;
			}

			if (TD.Instance.Create(States.MouseInputState.Current()) is Thumb.IThumbFinalize)
			{
				(TD.Instance.Create(States.MouseInputState.Current()) as Thumb.IThumbFinalize).ThumbFinalize();
			}
			preChildren.Remove(TD.Instance.Create(States.MouseInputState.Current()));

			States.MouseInputState.Change(state);

			if (preChildren.Contains(TD.Instance.Create(States.MouseInputState.Current())))
			{
				return;
			}

			if (state <= 0)
			{
				preChildren.Insert(0, TD.Instance.Create(States.MouseInputState.Current()));
			}
			else
			{

				preChildren.Add(TD.Instance.Create(States.MouseInputState.Current()));
			}
		}


		/// <summary>
		/// Initializes the dictonary.
		/// </summary>
		/// <returns>The dictonary.</returns>
		public static void InitializeDictonary()
		{
			// Each check reads a static flag of a thumb type; the touch forces that type's
			// registration to run, and an unset flag stops startup with an exception.
			if (!GalvaVan.Thumbs.NonThumb.registerd)
			{
				throw new NotImplementedException();
			}
			if (!GalvaVan.Thumbs.PanThumb.registerd)
			{
				throw new NotImplementedException();
			}
			if (!GalvaVan.Thumbs.ZoomThumb.registerd)
			{
				throw new NotImplementedException();
			}
			if (!GalvaVan.Thumbs.DrawGraphicThumb.registerd)
			{
				throw new NotImplementedException();
			}
			if (!GalvaVan.Thumbs.DrawTextThumb.registerd)
			{
				throw new NotImplementedException();
			}
			if (!GalvaVan.Thumbs.MultiGraphicThumb.registerd)
			{
				throw new NotImplementedException();
			}
			if (!GalvaVan.Thumbs.DrawCurvePanel.registerd)
			{
				throw new NotImplementedException();
			}
		}
	}
}
