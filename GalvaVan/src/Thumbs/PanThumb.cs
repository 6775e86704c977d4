/*
 * Pans a ScrollViewer by dragging an invisible, non-focusable Thumb: DragStarted records the
 * viewer's current offsets, and each DragDelta subtracts the pointer movement from them and
 * scrolls to the result. Mouse button and enter/leave overrides switch the shared cursor
 * controller between the pan and pan-drag cursors. A static factory, registered under key 1 in the
 * TypeDictionary, sets the pan cursor and hands out one lazily created shared instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Resources;

using GalvaVan.Dictionary;

namespace GalvaVan.Thumbs
{
    /// <summary>
    /// スクロールで画面を移動させるためのThumbのクラスです。
    /// </summary>
    public class PanThumb : Thumb
    {
        /// <summary>
        /// Shared instance returned by Instance(); it is created on the first request and reused
        /// afterwards.
        /// </summary>
        private static PanThumb instance;
        /// <summary>
        /// このオブジェクトの唯一のインスタンスを取得します。
        /// </summary>
        private static PanThumb Instance()
        {
            if (instance == null)
            {
                instance = new PanThumb();
            }

            return instance;
        }

        /// <summary>
        /// 親のスクロールビューワを取得、設定します。
        /// </summary>
        public ScrollViewer Scrollviewer { private get; set; }

        /// <summary>
        /// These stay NaN until the first DragStarted copies the viewer's offsets, and DragDelta
        /// relies on that having happened.
        /// </summary>
        private double horizontalOffset = double.NaN;
        private double verticalOffset = double.NaN;

        public PanThumb()
        {
            this.DragStarted += PanThumb_DragStarted;
            this.DragDelta += PanThumb_DragDelta;

            this.Focusable = false;
            // Opacity 0 hides the thumb while it still receives mouse input.
            this.Opacity = 0;
        }
        /// <summary>
        /// Thumbのドラッガーを掴んだ場合に水平オフセットと垂直オフセットを記録する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            this.horizontalOffset = this.Scrollviewer.HorizontalOffset;
            this.verticalOffset = this.Scrollviewer.VerticalOffset;
        }
       
        /// <summary>
        /// Thumbの位置が変更した場合に描画エリアの表示位置を移動させる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Subtracting makes the content follow the pointer: from offset 100, a drag 10 to the
            // right gives 90.
            this.horizontalOffset -= e.HorizontalChange;
            this.verticalOffset -= e.VerticalChange;

            this.Scrollviewer.ScrollToHorizontalOffset(this.horizontalOffset);
            this.Scrollviewer.ScrollToVerticalOffset(this.verticalOffset);

            // Marks the event handled so ancestors do not also process this drag.
            e.Handled = true;
        }

        /// <summary>
        /// マウスの左クリックが押されたときに呼び出す。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            CursorsDeliverer.CursorController.Instance.SetPanDragCursor();
        }
        /// <summary>
        /// マウスの左クリックが離されたときに呼び出す。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            CursorsDeliverer.CursorController.Instance.SetPanCursor();
        }
        /// <summary>
        /// マウスが入ったときに呼び出す。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            this.Cursor = CursorsDeliverer.CursorController.Instance.PanCursor;
        }
        /// <summary>
        /// マウスが出たときに呼び出す。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            CursorsDeliverer.CursorController.Instance.ClearCursor();
        }
        /// <summary>
        /// Each call resets the pan cursor and returns the same shared instance.
        /// </summary>
        public static Func<UIElement> func = delegate ()
        {
            CursorsDeliverer.CursorController.Instance.SetPanCursor();

            return PanThumb.Instance();
        };
        /// <summary>
        /// Evaluated during static initialization, so the factory is registered once for the type.
        /// </summary>
        public static readonly bool registerd = TypeDictionary<UIElement, int>.Instance.Register(1, func);
    }
}
