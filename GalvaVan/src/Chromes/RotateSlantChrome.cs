/*
 * Overrides the default style key so WPF looks up a style keyed to RotateSlantChrome's own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalvaVan.Chromes {
    public class RotateSlantChrome : Control {
        static RotateSlantChrome() {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RotateSlantChrome), new FrameworkPropertyMetadata(typeof(RotateSlantChrome)));
        }
    }
}
