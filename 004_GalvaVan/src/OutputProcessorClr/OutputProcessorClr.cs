// SKELETON: declared so the build gets past declarations; its owner writes the members its callers use.
namespace OutputProcessorClr
{
    public static class CGdiplusToken
    {
    }
}
