namespace GalvaVan.GraphicDesignContextBar
{
    /// <summary>
    /// AnchorContextBar.xaml 的交互逻辑
    /// </summary>
    public partial class AnchorContextBar : GraphicContextBar
    {
        /// <summary>
        /// All eleven buttons stay null until InitializeComponent runs; no handlers are wired in
        /// this code.
        /// </summary>
        public AnchorContextBar()
        {
            this.InitializeComponent();
        }
    }
}
