/*
 * Declares one read-write integer property holding an ink mode number.
 */
namespace GalvaVan.ViewModel.Interface
{
    public interface IInkMode
    {
        int InkModeIDNumber { get; set; }
    }
}
