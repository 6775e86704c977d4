using System.Collections.Generic;
using System.Windows;

namespace GalvaVan.Processor
{
    /// <summary>
    /// UIElementの加工を提供
    /// </summary>
    public interface IProcessor
    {
        /// <summary>
        /// 指定したUIElement要素のプロパティ編集を行います。
        /// </summary>
        /// <param name="uiElements"></param>
        /// <param name="propertyID"></param>
        /// <param name="parameter"></param>
        void EditProperty(List<UIElement> uiElements, int propertyID, params object[] parameter);

        /// <summary>
        /// 指定したUIElement要素の加工処理を行います。
        /// </summary>
        /// <param name="uiElements"></param>
        /// <param name="propertyID"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        List<UIElement> Execute(List<UIElement> uiElements, int propertyID, params object[] parameter);
    }
}
