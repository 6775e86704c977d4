/*
 * A WPF control whose look comes from a default style keyed to its own type; GetItemControl
 * returns the template part named "_itemsControl" as an ItemsControl.
 */
using System.Windows.Controls;

namespace GalvaVan.ControlLibrary
{
    public class DesignSheet : Control
    {
        static DesignSheet()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignSheet), new System.Windows.FrameworkPropertyMetadata(typeof(DesignSheet)));
        }

        public ItemsControl GetItemControl()
        {
            return (GetTemplateChild("_itemsControl")) as ItemsControl;
        }
    }
}
