/*
 * Gives ComplexChrome its own default style key, so WPF looks up a style keyed to this type, not
 * Control's.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.Chromes
{
    public class ComplexChrome : Control
    {
        static ComplexChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComplexChrome), new FrameworkPropertyMetadata(typeof(ComplexChrome)));
        }

        public ComplexChrome()
        {
        }

        
    }
}
