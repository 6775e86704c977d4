/*
 * Runs a callback, and if it runs out of memory, forces two full collection and finalizer passes
 * and retries it once. A second failure shows the localized out-of-memory warning and throws a
 * plain Exception carrying the stack trace. The callback and the retry flag are static, so
 * Collection resets the flag on each call.
 */
using GalvaVan.Common;
using System;
using System.Linq;
using System.Windows;

namespace GalvaVan.Utilities
{
    internal static class GCUtility
    {
        private static Action cb;
        private static bool IsGCExe = true;

        public static void Collection(Action action) {
            cb = action;
            try {
                IsGCExe = true;
                RunCallBack();
            }catch(OutOfMemoryException ex) {
                throw new Exception(ex.StackTrace);
            }
        }

        static void RunCallBack() {
            try {
                cb();
            }catch(OutOfMemoryException ex) {
                if (IsGCExe == true) {
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    IsGCExe = false;
                    RunCallBack();
                } else {
                    ShowMessageUtility.ShowWarningMessage( new StringTableHolder( "ErrorMessage" ).Where( x => x.Key == "OutofMemory" ).First().Value, "", null);
                    throw new Exception(ex.StackTrace);
                }
            }
        }

    }
}
