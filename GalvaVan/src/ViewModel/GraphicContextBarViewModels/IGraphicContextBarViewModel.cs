namespace GalvaVan.ViewModel.GraphicContextBarViewModels
{
    /// <summary>
    /// Marks the view models behind the graphic context bars.
    /// </summary>
    public interface IGraphicContextBarViewModel
    {
    }
}
