using System;
using System.Runtime.InteropServices;

namespace GalvaVan.Common
{
    /// <summary>
    /// Globalメモリdllの機能を取り込むクラス
    /// </summary>
    internal static class KarnelGlobalWrapper
    {
        /// <summary>
        /// GlobalLock
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", EntryPoint = "GlobalLock")]
        internal static extern IntPtr GlobalLock(IntPtr hwnd);

        /// <summary>
        /// GlobalUnlock
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", EntryPoint = "GlobalUnlock")]
        internal static extern IntPtr GlobalUnlock(IntPtr hwnd);

        /// <summary>
        /// GlobalFree
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll", EntryPoint = "GlobalFree")]
        internal static extern IntPtr GlobalFree(IntPtr hwnd);
    }
}
