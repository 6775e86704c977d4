using System;
using System.Windows;

namespace GalvaVan.States
{
    /// <summary>
    /// This file contains mechanism for controlling the active state of a dialog window.
    /// </summary>
    public static class ActivateDialogState
    {
        /// <summary>
        /// Holds the action that brings the current dialog to the front; null means there is no
        /// dialog to activate.
        /// </summary>
        public static Action ActivityWindow;
        public static void ActiveActionExecute()
        {
            if (ActivityWindow != null)
            {
                ActivityWindow.Invoke();
            }
        }
        public static void SetActivityWindow(Window window)
        {
            // The window is captured now and activated only when ActiveActionExecute runs.
            ActivityWindow = new Action(() =>
            {
               
                if (window == null) return;
                window.Activate();
            });
        }
        public static void ClearActivityWindow()
        {
            ActivityWindow = null;
        }
    }

}
