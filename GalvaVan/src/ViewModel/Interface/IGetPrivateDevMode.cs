using System.Drawing.Printing;
using GalvaVan.Dictionary;

namespace GalvaVan.ViewModel.Interface
{
    /// <summary>
    /// プリンタのdevmodeを取得
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IGetPrivateDevMode<T>
    {
        /// <summary>
        /// プリンタのdevmodeを取得
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="datamodel"></param>
        /// <returns></returns>
        T GetPrivateDevmode(System.Drawing.Printing.PrinterSettings ps, ref OutputRawDataModel datamodel);
    }
}
