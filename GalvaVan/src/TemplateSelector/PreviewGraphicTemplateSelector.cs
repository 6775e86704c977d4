/*
 * Chooses a preview template for a graphic XML element. XParserInt reads PropertyId, and
 * FixedLayer.OutputType maps it to an output type. The resource key is the dictionary name for
 * that type, then Preview, then the element's local name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using GalvaVan.Dictionary;
using GalvaVan.Utilities;
using GalvaVan.Queries;

namespace GalvaVan.TemplateSelector
{
    public class PreviewGraphicTemplateSelector : DataTemplateSelector
    {
        private const string middle = "Preview";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;
            if (item != null)
            {
                if (item is XElement)
                {
                    XElement element = item as XElement;
                    int PropertyId = element.XParserInt("PropertyId");
                    int OutputType = FixedLayer.OutputType(PropertyId);
                    // Output type -1 returns null at once, so such elements get no preview
                    // template. Type 0 is not special-cased here and also goes through the
                    // dictionary.
                    if (OutputType == -1) return null;
                    ResourceDictionary ResDic = System.Windows.Application.Current.Resources;
                    // If the dictionary gives P and the element is named Rect, the key is
                    // PPreviewRect.
                    string Key = PreviewResourceNameDictionary.Instance[OutputType] + middle + element.Name.LocalName;
                    dataTemplate = ResDic[Key] as DataTemplate;
                }
            }
            return dataTemplate;
        }
    }
}
