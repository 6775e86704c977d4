/*
 * A WPF control that points its default style key at its own type, so its look comes from a theme
 * style keyed by that type.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.Chromes
{
    public class GroupRotateChrome : Control
    {
        static GroupRotateChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupRotateChrome), new FrameworkPropertyMetadata(typeof(GroupRotateChrome)));
        }
    }
}
