/*
 * Lets keyboard shortcuts and other callers open or enable the window's menus without holding menu
 * references. The view hands each MenuItem to SetOpenAction or SetEnableAction, together with one
 * of the public static delegate fields passed by ref, and the stored closure then opens or enables
 * that item. The Open and Enable wrapper methods invoke the matching delegate and do nothing while
 * it is still null, so calls made before the menu is wired up are dropped. Each field holds one
 * closure, and wiring a field again replaces the earlier item.
 */
using System;
using System.Windows.Controls;

namespace GalvaVan.Utilities
{
    public static class MenuItemUtility
    {
        /// <summary>
        /// Open delegates take no argument; each opens one top-level menu once SetOpenAction has
        /// filled it.
        /// </summary>
        public static Action MenuItemFileOpen;
        public static Action MenuItemEditOpen;
        public static Action MenuItemHelpOpen;

        /// <summary>
        /// Enable delegates take the new IsEnabled value: true enables the item and false disables
        /// it.
        /// </summary>
        public static Action<bool> MenuItemSaveEnable;
        public static Action<bool> MenuItemSaveAllEnable;
        public static Action<bool> MenuItemUndoEnable;
        public static Action<bool> MenuItemRedoEnable;
        public static Action<bool> MenuItemCutEnable;
        public static Action<bool> MenuItemCopyEnable;
        public static Action<bool> MenuItemPasteEnable;
        public static Action<bool> MenuItemDeleteEnable;
        public static Action<bool> MenuItemSelectAllEnable;

        /// <summary>
        /// Writes through ref so the caller's field itself, e.g. MenuItemUtility.MenuItemFileOpen,
        /// receives the closure; the closure captures item, keeping it reachable for as long as the
        /// field holds it.
        /// </summary>
        public static void SetOpenAction(MenuItem item, ref System.Action action) 
        {
            action = () => 
            {
                // Opening the submenu before focusing the item leaves the drop-down shown with
                // keyboard focus on its header.
                item.IsSubmenuOpen = true;
                item.Focus();
            };
        }

        public static void OpenMenuItemFile() 
        {
            if (MenuItemFileOpen != null) 
            {
                MenuItemFileOpen();
            }
        }

        public static void OpenMenuItemEdit()
        {
            if (MenuItemEditOpen != null)
            {
                MenuItemEditOpen();
            }
        }
        public static void OpenMenuItemHelp()
        {
            if (MenuItemHelpOpen != null)
            {
                MenuItemHelpOpen();
            }
        }

        /// <summary>
        /// Uses the same ref pattern as SetOpenAction; the closure passes its argument straight to
        /// item.IsEnabled.
        /// </summary>
        public static void SetEnableAction(MenuItem item, ref Action<bool> action) 
        {
            action = (x) => 
            {
                item.IsEnabled = x;
            };
        }

        public static void EnableMenuItemSave(bool isEnable) 
        {
            if (MenuItemSaveEnable != null) 
            {
                MenuItemSaveEnable(isEnable);
            }
        }

        public static void EnableMenuItemSaveAll(bool isEnable)
        {
            if (MenuItemSaveAllEnable != null)
            {
                MenuItemSaveAllEnable(isEnable);
            }
        }

        public static void EnableMenuItemUndo(bool isEnable)
        {
            if (MenuItemUndoEnable != null)
            {
                MenuItemUndoEnable(isEnable);
            }
        }

        public static void EnableMenuItemRedo(bool isEnable)
        {
            if (MenuItemRedoEnable != null)
            {
                MenuItemRedoEnable(isEnable);
            }
        }

        public static void EnableMenuItemCut(bool isEnable)
        {
            if (MenuItemCutEnable != null)
            {
                MenuItemCutEnable(isEnable);
            }
        }

        public static void EnableMenuItemCopy(bool isEnable)
        {
            if (MenuItemCopyEnable != null)
            {
                MenuItemCopyEnable(isEnable);
            }
        }

        public static void EnableMenuItemPaste(bool isEnable)
        {
            if (MenuItemPasteEnable != null)
            {
                MenuItemPasteEnable(isEnable);
            }
        }

        public static void EnableMenuItemDelete(bool isEnable)
        {
            if (MenuItemDeleteEnable != null)
            {
                MenuItemDeleteEnable(isEnable);
            }
        }

        public static void EnableMenuItemSelectAll(bool isEnable)
        {
            if (MenuItemSelectAllEnable != null)
            {
                MenuItemSelectAllEnable(isEnable);
            }
        }

    }
}
