// SKELETON: declared so the build gets past declarations; its owner writes the members its callers use.
using System.Windows.Controls.Primitives;

namespace GalvaVan.Thumbs
{
    public class AnchorThumb : Thumb
    {
    }
}
