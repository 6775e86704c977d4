using System;
using System.Drawing;
using System.Runtime.InteropServices;
using GalvaVan.Common;

namespace OutputProcessorClr
{
    /// <summary>
    /// Keeps GDI+ started for the length of a print job.
    /// </summary>
    public static class CGdiplusToken
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct GdiplusStartupInput
        {
            public uint GdiplusVersion;
            public IntPtr DebugEventCallback;
            public int SuppressBackgroundThread;
            public int SuppressExternalCodecs;
        }

        [DllImport("gdiplus.dll", ExactSpelling = true)]
        private static extern int GdiplusStartup(out IntPtr token, ref GdiplusStartupInput input, IntPtr output);

        [DllImport("gdiplus.dll", ExactSpelling = true)]
        private static extern void GdiplusShutdown(IntPtr token);

        private static IntPtr _token = IntPtr.Zero;

        public static void Start()
        {
            GdiplusStartupInput input = new GdiplusStartupInput { GdiplusVersion = 1 };
            GdiplusStartup(out _token, ref input, IntPtr.Zero);
        }

        public static void End()
        {
            if (_token == IntPtr.Zero) return;
            GdiplusShutdown(_token);
            _token = IntPtr.Zero;
        }
    }

    /// <summary>
    /// The printer device context of the current job.
    /// </summary>
    public static class CGdiplusDC
    {
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "CreateDCW")]
        private static extern IntPtr CreateDC(string driver, string device, string output, IntPtr devmode);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDCNative(IntPtr hdc);

        /// <summary>
        /// IntPtr.Zero while no device context is open.
        /// </summary>
        public static IntPtr Hdc { get; private set; }

        /// <summary>
        /// Opens a device context for the printer named in the DEVNAMES block with the settings of
        /// the DEVMODE block, as PrinterSettings.GetHdevnames/GetHdevmode hand them out. Both
        /// global blocks are the caller's copies and are freed here.
        /// </summary>
        public static void Create(IntPtr hDevNames, IntPtr hDevMode)
        {
            IntPtr pDevNames = KarnelGlobalWrapper.GlobalLock(hDevNames);
            IntPtr pDevMode = KarnelGlobalWrapper.GlobalLock(hDevMode);

            // DEVNAMES: offsets, in characters from the block start, of the driver, device and
            // port names.
            string driver = Marshal.PtrToStringUni(new IntPtr(pDevNames.ToInt64() + (ushort)Marshal.ReadInt16(pDevNames, 0) * 2));
            string device = Marshal.PtrToStringUni(new IntPtr(pDevNames.ToInt64() + (ushort)Marshal.ReadInt16(pDevNames, 2) * 2));

            Hdc = CreateDC(driver, device, null, pDevMode);

            KarnelGlobalWrapper.GlobalUnlock(hDevMode);
            KarnelGlobalWrapper.GlobalUnlock(hDevNames);
            KarnelGlobalWrapper.GlobalFree(hDevMode);
            KarnelGlobalWrapper.GlobalFree(hDevNames);
        }

        public static void DeleteDC()
        {
            if (Hdc == IntPtr.Zero) return;
            DeleteDCNative(Hdc);
            Hdc = IntPtr.Zero;
        }
    }

    /// <summary>
    /// One print job on the open device context.
    /// </summary>
    public static class CGdiplusOutputDocument
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DOCINFO
        {
            public int cbSize;
            public string lpszDocName;
            public string lpszOutput;
            public string lpszDatatype;
            public uint fwType;
        }

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "StartDocW")]
        private static extern int StartDoc(IntPtr hdc, ref DOCINFO docInfo);

        [DllImport("gdi32.dll", EntryPoint = "EndDoc")]
        private static extern int EndDoc(IntPtr hdc);

        /// <summary>
        /// Starts a job under the given document name, as the spooler shows it.
        /// </summary>
        public static void Start(ref string name)
        {
            DOCINFO docInfo = new DOCINFO { lpszDocName = name };
            docInfo.cbSize = Marshal.SizeOf(typeof(DOCINFO));
            StartDoc(CGdiplusDC.Hdc, ref docInfo);
        }

        public static void End()
        {
            EndDoc(CGdiplusDC.Hdc);
        }
    }

    /// <summary>
    /// One page of the job, drawn through GDI+.
    /// </summary>
    public static class CGdiplusOutputPage
    {
        [DllImport("gdi32.dll", EntryPoint = "StartPage")]
        private static extern int StartPage(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "EndPage")]
        private static extern int EndPage(IntPtr hdc);

        /// <summary>
        /// Drawing surface of the open page; its origin is the top-left of the printable area
        /// and its unit is 1/100 inch. Null while no page is open.
        /// </summary>
        public static Graphics Graphics { get; private set; }

        public static void Start()
        {
            StartPage(CGdiplusDC.Hdc);
            Graphics = Graphics.FromHdc(CGdiplusDC.Hdc);
            Graphics.PageUnit = GraphicsUnit.Display;
            Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        }

        public static void End()
        {
            Graphics.Dispose();
            Graphics = null;
            EndPage(CGdiplusDC.Hdc);
        }
    }
}
