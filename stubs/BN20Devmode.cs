// Stand-in: the printer driver's private DEVMODE block, with the fields this program reads.
// The real layout belongs to the BN20 driver; these sequential structs hold exactly the fields
// PrintandCutProcessViewModel and UseMetalicInkUtility read and write, in the order they set them.
using System.Runtime.InteropServices;

namespace GalvaVan.PrivateDevmode.BN20
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RGBCOLOR_EVLEBEX
    {
        public byte colorRed;
        public byte colorGreen;
        public byte colorBlue;
        public short enableFlag;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BN20DEVMODE
    {
        public RGBCOLOR_EVLEBEX lCutColor;
        public short outputCount;
        public short mediaSizeID;
        public int UserDefinedX;
        public int UserDefinedY;
        public short mediaTypeID;
        public short inkModeID;
        public short isBackToOriginAfterPrint;
        public short overPrintCount;
        public short pageIntervalID;
        public short isMirror;
        public short WaitTimeForDry;
        public short enableSpecialColor;
        public RGBCOLOR_EVLEBEX lSpecialColor0;
        public RGBCOLOR_EVLEBEX lSpecialColor1;
        public RGBCOLOR_EVLEBEX lSpecialColor2;
        public RGBCOLOR_EVLEBEX lSpecialColor3;
        public RGBCOLOR_EVLEBEX lSpecialColor4;
        public RGBCOLOR_EVLEBEX lSpecialColor5;
        public RGBCOLOR_EVLEBEX lSpecialColor6;
        public RGBCOLOR_EVLEBEX lSpecialColor7;
        public RGBCOLOR_EVLEBEX lSpecialColor8;
        public RGBCOLOR_EVLEBEX lSpecialColor9;
        public RGBCOLOR_EVLEBEX lSpecialColor10;
        public RGBCOLOR_EVLEBEX lSpecialColor11;
        public RGBCOLOR_EVLEBEX lSpecialColor12;
        public RGBCOLOR_EVLEBEX lSilverWithDepth10;
        public RGBCOLOR_EVLEBEX lSilverWithDepth20;
        public RGBCOLOR_EVLEBEX lSilverWithDepth30;
        public RGBCOLOR_EVLEBEX lSilverWithDepth40;
        public RGBCOLOR_EVLEBEX lSilverWithDepth50;
        public RGBCOLOR_EVLEBEX lSilverWithDepth60;
        public RGBCOLOR_EVLEBEX lSilverWithDepth70;
        public RGBCOLOR_EVLEBEX lSilverWithDepth80;
        public RGBCOLOR_EVLEBEX lSilverWithDepth90;
        public RGBCOLOR_EVLEBEX lSilverWithDepth100;
        public short specialColorCMYK0;
        public short specialColorCMYK1;
        public short specialColorCMYK2;
        public short specialColorCMYK3;
        public short printerInkType;
        public short printDirectionID;
    }
}
