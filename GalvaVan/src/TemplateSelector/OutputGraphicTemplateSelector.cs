/*
 * Chooses an output template for a graphic XML element. FixedLayer.OutputType maps the element's
 * PropertyId attribute to an output type. Type 0 looks up the element's local name alone in the
 * application resources. Any other type builds the key from PreviewResourceNameDictionary's name
 * for that type, then Output, then the local name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using GalvaVan.Dictionary;
using GalvaVan.Queries;

namespace GalvaVan.TemplateSelector
{
    public class OutputGraphicTemplateSelector : DataTemplateSelector
    {
        private const string middle = "Output";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;
            if (item != null)
            {
                if (item is XElement)
                {
                    XElement element = item as XElement;
                    ResourceDictionary ResDic = System.Windows.Application.Current.Resources;
                    // The attribute text is parsed with int.Parse, so it must be a whole number.
                    int OutputType = FixedLayer.OutputType(int.Parse(element.Attribute("PropertyId").Value));
                    string Key = "";
                    if (OutputType == 0)
                    {
                        Key = element.Name.LocalName;
                    }
                    else
                    {
                        // If the dictionary gives P for the type and the element is named Rect,
                        // the key is POutputRect. Type 0 uses just Rect.
                        Key = PreviewResourceNameDictionary.Instance[OutputType] + middle + element.Name.LocalName;
                    }
                    dataTemplate = ResDic[Key] as DataTemplate;
                }
            }
            return dataTemplate;
        }
    }
}
