using System.Xml.Linq;
using System.Windows;

namespace GalvaVan.Commands
{
    /// <summary>
    /// 指定コマンド・外部から呼ばれるべきコマンドへのアクセスを提供
    /// </summary>
    public interface IFindCommand
    {
        /// <summary>
        /// コマンド検索
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        ExecutorCommand FindCommand(string key);
    }

    /// <summary>
    /// XMLに出力可能な機能を提供
    /// </summary>
    public interface IGraphicCommand
    {
        /// <summary>
        /// XElementの作成
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="area"></param>
        /// <returns></returns>
        XElement CreateXElement(Point pnt, Point area);
    }
}
