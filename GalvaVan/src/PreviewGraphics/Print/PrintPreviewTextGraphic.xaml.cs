namespace GalvaVan.PreviewGraphics.Print
{
    /// <summary>
    /// The print preview of a text: its characters' outline, filled and edged as the text is.
    /// </summary>
    public partial class PrintPreviewTextGraphic : PrintPreviewGraphic
    {
        public PrintPreviewTextGraphic()
        {
            InitializeComponent();
        }
    }
}
