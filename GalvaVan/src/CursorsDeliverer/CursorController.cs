using System.Collections.Generic;
using System.Windows.Input;

namespace GalvaVan.CursorsDeliverer
{
    /// <summary>
    /// Hands out the cursor of each tool and sets or clears the cursor the whole application shows.
    /// The cursors are the system ones.
    /// </summary>
    public class CursorController
    {
        private static readonly CursorController _instance = new CursorController();

        /// <summary>
        /// The cursor of each curve drawing command, by command name.
        /// </summary>
        private readonly Dictionary<string, Cursor> _curveCursors = new Dictionary<string, Cursor>
        {
            { "DrawCurve", Cursors.Pen },
            { "DrawFreeHand", Cursors.Pen },
            { "DrawPolyLine", Cursors.Cross },
        };

        private CursorController()
        {
        }

        public static CursorController Instance
        {
            get { return _instance; }
        }

        public Cursor DrawingCursor
        {
            get { return Cursors.Cross; }
        }

        public Cursor ZoomCursor
        {
            get { return Cursors.Hand; }
        }

        public Cursor PanCursor
        {
            get { return Cursors.SizeAll; }
        }

        public Cursor PanDragCursor
        {
            get { return Cursors.ScrollAll; }
        }

        public Cursor TargetPointCursor
        {
            get { return Cursors.UpArrow; }
        }

        public Cursor IBeamCursor
        {
            get { return Cursors.IBeam; }
        }

        public Cursor IBeamCurveCursor
        {
            get { return Cursors.IBeam; }
        }

        /// <summary>
        /// The cursor of the curve drawing command with this name.
        /// </summary>
        public Cursor GetCurveCursor(string name)
        {
            return _curveCursors[name];
        }

        public void SetCurveCursor(string name)
        {
            Mouse.OverrideCursor = GetCurveCursor(name);
        }

        public void SetDrawingCursor()
        {
            Mouse.OverrideCursor = DrawingCursor;
        }

        public void SetZoomCursor()
        {
            Mouse.OverrideCursor = ZoomCursor;
        }

        public void SetPanCursor()
        {
            Mouse.OverrideCursor = PanCursor;
        }

        public void SetPanDragCursor()
        {
            Mouse.OverrideCursor = PanDragCursor;
        }

        /// <summary>
        /// The text tool's cursor: the one for text on a curve when onCurve is true.
        /// </summary>
        public void SetTextCursor(bool onCurve)
        {
            Mouse.OverrideCursor = onCurve ? IBeamCurveCursor : IBeamCursor;
        }

        public void SetWaitCursor()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Gives the cursor back to the elements under the mouse.
        /// </summary>
        public void ClearCursor()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
