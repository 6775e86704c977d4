/*
 * A cut output graphic that adds no code of its own, since its content is declared in its XAML
 * markup.
 */
namespace GalvaVan.OutputGraphics.Cut
{
    /// <summary>
    /// CutOutputRectangleGraphic.xaml 的交互逻辑
    /// </summary>
    public partial class CutOutputRectangleGraphic : CutOutputGraphic
    {
        public CutOutputRectangleGraphic()
        {
            this.InitializeComponent();
        }
    }
}
