namespace GalvaVan.ViewModel.Interface
{
    /// <summary>
    /// Template number returned by IDataTemplateSelectorType for the design (graphic) view. The
    /// raw output model returns 1 and a circulation copy returns 2.
    /// </summary>
    public enum DataTemplateType
    {
        Graphic = 0,
    }
}
