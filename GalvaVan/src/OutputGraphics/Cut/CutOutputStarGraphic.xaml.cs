/*
 * A cut output graphic whose only behaviour is loading the content declared in its XAML.
 */
namespace GalvaVan.OutputGraphics.Cut
{
    /// <summary>
    /// CutOutputStarGraphic.xaml 的交互逻辑
    /// </summary>
    public partial class CutOutputStarGraphic : CutOutputGraphic
    {
        public CutOutputStarGraphic()
        {
            this.InitializeComponent();
        }
    }
}
