/*
 * Maps a key event to editor commands by reading the live keyboard state rather than the event's
 * own key. ShortCutKeyOperated picks one branch by the exact modifier set. Each branch tests keys
 * in a fixed order and runs only the first one that is down, forwarding to MenuItemUtility for
 * menus or to the static Execute methods of the design and project commands.
 */
using GalvaVan.Commands;
using GalvaVan.Commands.DesignCommands;
using GalvaVan.Commands.ProjectCommands;
using GalvaVan.PrimitiveControls;
using System.Windows;
using System.Windows.Input;

namespace GalvaVan.Utilities
{
    public static class ShortCutKeyUtility
    {
        public static void ShortCutKeyOperated(System.Windows.Input.KeyEventArgs e)
        {
            // Modifiers is compared for equality, so Ctrl+Shift or Alt+Ctrl match neither test and
            // fall through to OtherKeyEnterdOperate, where only Delete does anything.
            if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Alt)
            {
                AltKeyEnterdOperate(e);
            }
            else if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
            {
                CtrlKeyEnterdOperate();
            }
            else
            {
                OtherKeyEnterdOperate();
            }
        }

        /// <summary>
        /// Alt+F, Alt+E and Alt+H open the File, Edit and Help menus; the earlier test wins if
        /// several of these keys are down.
        /// </summary>
        private static void AltKeyEnterdOperate(System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F))
            {
                MenuItemUtility.OpenMenuItemFile();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.E))
            {
                MenuItemUtility.OpenMenuItemEdit();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.H))
            {
                MenuItemUtility.OpenMenuItemHelp();
                return;
            }

            // Only this case sets Handled; every other shortcut leaves the event unhandled for
            // later handlers in the routing.
            if (KeyInputUtility.IsFunction4Down())
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each check returns, so holding two letters runs only the earlier one in this list; with
        /// W and S both down, Ctrl closes the project and does not save.
        /// </summary>
        private static void CtrlKeyEnterdOperate()
        {
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.W))
            {
                ProjectCloseCommand.ExecuteClose();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.S))
            {
                DesignSaveCommand.ExecuteSave();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.P))
            {
                ProjectOutputCommand.ExecuteOutput();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Z))
            {
                DesignUndoCommand.ExecuteUndo();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Y))
            {
                DesignRedoCommand.ExecuteRedo();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.C))
            {
                DesignCopyCommnad.ExecuteCopy();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.X))
            {
                DesignCutCommand.ExecuteCut();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.V))
            {
                DesignPasteCommand.ExecutePaste();
                return;
            }

            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.A))
            {
                DesignSelectAllCommand.ExecuteSelectAll();
                return;
            }
        }

        /// <summary>
        /// Reached with no modifiers, or with any combination other than exactly Alt or exactly
        /// Control, such as Shift alone.
        /// </summary>
        private static void OtherKeyEnterdOperate()
        {
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Delete))
            {
                DesignDeleteCommand.ExecuteDelete();
                return;
            }
        }
    }
}
