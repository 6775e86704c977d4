/*
 * Code-behind for a PrintPreviewGraphic subclass that declares two string constants and whose
 * constructor loads the paired XAML markup.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Font = System.Drawing.Font;
using GlyphRun = System.Windows.Media.GlyphRun;
using Point = System.Windows.Point;

namespace GalvaVan.PreviewGraphics.Print
{
    /// <summary>
    /// PrintPreviewImageGraphic.xaml 的交互逻辑
    /// </summary>
    public partial class PrintPreviewImageGraphic : PrintPreviewGraphic
    {
        public const string TypeName = "ImageGraphic";
        public const string DefaultName = "Image";
        public PrintPreviewImageGraphic()
        {
            // Builds the elements declared in the paired XAML file; without this call the control
            // has none of its markup-defined content.
            InitializeComponent();
        }
    }
}
