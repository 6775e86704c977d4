/*
 * Maps an XML element to the application-level DataTemplate whose resource key equals the
 * element's local name, and returns null for anything else.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace GalvaVan.TemplateSelector
{
    public class GraphicTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;
            if (item != null)
            {
                if (item is XElement)
                {
                    XElement element = item as XElement;
                    ResourceDictionary ResDic = System.Windows.Application.Current.Resources;
                    // An element named Rect uses the resource keyed Rect. An absent key or a
                    // non-template resource leaves the result null.
                    dataTemplate = ResDic[element.Name.LocalName] as DataTemplate;
                }
            }
            return dataTemplate;
        }
    }
}
