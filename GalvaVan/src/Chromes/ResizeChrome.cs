/*
 * Declares a Control whose look comes from a theme style keyed on its own type, and which carries
 * one Transform-valued dependency property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalvaVan.Chromes
{
    public class ResizeChrome : Control
    {
        static ResizeChrome()
        {
            // Without this override the control would fall back to the base Control style instead
            // of one defined for ResizeChrome.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ResizeChrome), new FrameworkPropertyMetadata(typeof(ResizeChrome)));
        }

        /// <summary>
        /// Defaults to Transform.Identity, so an unbound chrome leaves its content untransformed.
        /// </summary>
        public static readonly DependencyProperty InverseTransformProperty = DependencyProperty.Register("InverseTransform", typeof(Transform), typeof(ResizeChrome), new UIPropertyMetadata(Transform.Identity));
        public Transform InverseTransform
        {
            get { return (Transform)GetValue(InverseTransformProperty); }
            set { SetValue(InverseTransformProperty, value); }
        }
    }
}
