/*
 * Declares a WPF control that takes its look from a default style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.Chromes
{
    public class GroupResizeChrome : Control
    {
        static GroupResizeChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupResizeChrome), new FrameworkPropertyMetadata(typeof(GroupResizeChrome)));
        }
    }
}
