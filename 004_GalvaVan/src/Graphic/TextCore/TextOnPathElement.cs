// SKELETON: declared so the build gets past declarations; its owner writes the members its callers use.
using System.Windows;

namespace GalvaVan.Graphic.TextCore
{
    public class TextOnPathElement : FrameworkElement
    {
    }
}
