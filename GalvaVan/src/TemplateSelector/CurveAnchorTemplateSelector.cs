/*
 * Picks a DataTemplate for an XML element by looking up the application resources under the
 * element's local name. A null item, a non-XElement item or an element with no matching resource
 * gets null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace GalvaVan.TemplateSelector
{
    public class CurveAnchorTemplateSelector : DataTemplateSelector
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
                    // Only LocalName forms the key, so the namespace is ignored. A missing key or
                    // a resource that is not a DataTemplate gives null.
                    dataTemplate = ResDic[element.Name.LocalName] as DataTemplate;
                }
            }
            return dataTemplate;
        }
    }
}
