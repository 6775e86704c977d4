// SKELETON: declared so the build gets past declarations; its owner writes the members its callers use.
namespace GraphicProcessorClr
{
    public class CFitCurveAdapter
    {
    }

    public class COffsetShapeAdapter
    {
    }

    public class CImageContourAdapter
    {
    }
}
