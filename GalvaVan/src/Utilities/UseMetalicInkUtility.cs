using System.Drawing.Printing;
using System.Linq;
using GalvaVan.Common;
using GalvaVan.Parameters;
using GalvaVan.PrivateDevmode.BN20;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// Reads which ink set is loaded in the printer, and so whether metallic ink is in use.
    /// </summary>
    public class UseMetalicInkUtility
    {
        public delegate void WorkerHandler(double parcent, string messeage);

        /// <summary>
        /// Reports progress while the ink state is read at start-up.
        /// </summary>
        public static event WorkerHandler UseMetalicInkWorkerChanged;

        /// <summary>
        /// The ink state from the last reading; 0 when the print head could not be read.
        /// </summary>
        public static int InkModeState { get; private set; }

        /// <summary>
        /// Reads the ink state from the printer and keeps it.
        /// </summary>
        public static void SetInkModeState()
        {
            if (UseMetalicInkWorkerChanged != null)
            {
                UseMetalicInkWorkerChanged(90.0, "Check InkMode...");
            }
            GetInkModeState();
        }

        /// <summary>
        /// Reads the ink set from the printer's private DEVMODE again, keeps it in InkModeState
        /// and returns it. Gives 0 when the printer is not installed.
        /// </summary>
        public static int GetInkModeState()
        {
            PrinterSettings ps = new PrinterSettings
            {
                PrinterName = new StringTableHolder("DeviceName").Where(x => x.Key == "BN20").First().Value
            };
            if (!ps.IsValid)
            {
                InkModeState = 0;
                return InkModeState;
            }
            InkModeState = DevmodeUtility.GetPrivateDevmode<BN20DEVMODE>(ps).printerInkType;
            return InkModeState;
        }

        /// <summary>
        /// True when the last reading found the metallic ink set.
        /// </summary>
        public static bool IsUse()
        {
            return InkModeState == (int)Parameter.InkMode.CMYKMetallic;
        }
    }
}
