using System.Windows;

namespace GalvaVan.Utilities
{
    /// <summary>
    /// 位置の算出を提供
    /// </summary>
    public interface CurrentStyle
    {
        /// <summary>
        /// 位置の取得
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        Point GetPosition(Point pnt, Size size);
    }
}
