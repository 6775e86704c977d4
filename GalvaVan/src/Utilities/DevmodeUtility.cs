/*
 * Reads and writes the driver-specific block that follows the public DEVMODE inside a
 * PrinterSettings' device mode. Both public methods go through DevmodeTemplateMethod, which gets a
 * global-memory copy of the device mode, locks it, finds the block right after the dmSize bytes of
 * the public part, runs a callback on that address, unlocks, loads the block back into the
 * PrinterSettings and frees the handle. The getter's callback copies the bytes into a T; the
 * setter's callback writes a T over them before they are loaded back.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using GalvaVan.Common;
using GalvaVan.Devmode.PublicDevmode;

namespace GalvaVan.Utilities
{
    public class DevmodeUtility
    {
        #region DllImport
        [DllImport("winspool.drv", EntryPoint = "OpenPrinter", SetLastError = true)]
        private static extern bool
            OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        private static extern int
            ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "DocumentPropertiesW",
            ExactSpelling = true, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int
            DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);
        #endregion

        /// <summary>
        /// プリンター独自のDevModeを取得する
        /// </summary>
        /// <typeparam name="T">プリンター独自のDevMode構造体</typeparam>
        /// <param name="ps">PrinterSettingsのインスタンス</param>
        /// <returns></returns>
        public static T GetPrivateDevmode<T>(PrinterSettings ps)
        {
            T privateDevmode = default(T);
            DevmodeTemplateMethod<T>(ps, (x) =>
            {
                // T must have a layout matching the driver's private data, because the bytes at x
                // are marshalled straight into it.
                return (T)Marshal.PtrToStructure(x, typeof(T));
            }, out privateDevmode);

            return privateDevmode;
        }

        /// <summary>
        /// プリンター独自のDevModeを設定する
        /// </summary>
        /// <typeparam name="T">プリンター独自のDevMode構造体</typeparam>
        /// <param name="ps">PrinterSettingsのインスタンス</param>
        /// <param name="privateDevmode">DevMode構造体のインスタンス</param>
        public static void SetPrivateDevmode<T>(PrinterSettings ps, T privateDevmode)
        {
            var devmode = default(T);
            DevmodeTemplateMethod<T>(ps, (x) =>
            {
                // fDeleteOld true releases substructures of the data already at x before writing
                // the new struct.
                Marshal.StructureToPtr(privateDevmode, x, true);
                // The setter has no result to return, so the out value is only a placeholder
                // default.
                return default(T);
            }, out devmode);
        }

        /// <summary>
        /// テンプレートメソッド DEVMODE構造体ではなくプリンター独自のDEVMODE構造体を作成する
        /// </summary>
        /// <typeparam name="T">プリンター独自のデバイスモード構造体</typeparam>
        /// <param name="ps">PrinterSettingsのインスタンス</param>
        /// <param name="func">実行する処理</param>
        /// <param name="devmode">プリンター独自のデバイスモード</param>
        private static void DevmodeTemplateMethod<T>(PrinterSettings ps, Func<IntPtr, T> func, out T devmode)
        {
            // デバイスモードのハンドルを取得
            var hdevmode = ps.GetHdevmode();
            // The locked pointer is valid only until GlobalUnlock below, so func must finish all
            // reads and writes before then.
            var pDevmode = KarnelGlobalWrapper.GlobalLock(hdevmode);
            // プリンター独立版の構造体を取得
            DEVMODE mode = (DEVMODE)Marshal.PtrToStructure(pDevmode, typeof(DEVMODE));
            // プリンター独自のデバイスモード構造体のポインタを求める
            var x = new IntPtr(pDevmode.ToInt64() + mode.dmSize);

            // プリンター独自のデバイスモード構造体を取得
            devmode = func(x);

            // プリンター独立版DEVMODEのメモリブロックのロックを解除し、アンロック
            KarnelGlobalWrapper.GlobalUnlock(hdevmode);

            // SetHdevmode loads the edited block into the settings; GetHdevmode returned a copy
            // the caller must free, which the next line does.
            ps.SetHdevmode(hdevmode);
            KarnelGlobalWrapper.GlobalFree(hdevmode);
        }
    }
}
