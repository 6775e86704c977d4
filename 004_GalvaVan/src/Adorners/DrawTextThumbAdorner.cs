// SKELETON: declared so the build gets past declarations; its owner writes the members its callers use.
using System.Windows;
using System.Windows.Documents;

namespace GalvaVan.Adorners
{
    public class DrawTextThumbAdorner : Adorner
    {
        public DrawTextThumbAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }
    }
}
