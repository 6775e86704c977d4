namespace GalvaVan.ViewModel
{
    /// <summary>
    /// Marks the view models of a design: the master design and each design page.
    /// </summary>
    public interface IDesignGeneral
    {
    }
}
