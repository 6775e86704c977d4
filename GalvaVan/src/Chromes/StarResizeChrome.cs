/*
 * A control with no behavior of its own: its static constructor keys the default style to its
 * type, so a theme style supplies its appearance.
 */
using System.Windows;
using System.Windows.Controls;
using GalvaVan.Graphic;
using GalvaVan.Utilities;


namespace GalvaVan.Chromes
{
    public class StarResizeChrome : Control
    {
        static StarResizeChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StarResizeChrome), new FrameworkPropertyMetadata(typeof(StarResizeChrome)));
        }

        public StarResizeChrome()
        {
        }
    }
}
