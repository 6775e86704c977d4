using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;

namespace GalvaVan.Parsers
{
    /// <summary>
    /// 外部ファイルとの入出力を提供
    /// </summary>
    public interface IParser
    {
        /// <summary>
        /// 外部ファイルからUIElementの生成
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="size"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        List<XElement> Import(Point pnt, Size size, string filePath);

        /// <summary>
        /// UIElementから外部ファイルの出力
        /// </summary>
        /// <param name="uiElement"></param>
        /// <param name="filePath"></param>
        void Export(List<UIElement> uiElement, string filePath);
    }
}
