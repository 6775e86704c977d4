namespace GalvaVan.ViewModel.Interface
{
    /// <summary>
    /// outputRawData作成用
    /// </summary>
    public interface ICreateOutputRawDataModel
    {
        /// <summary>
        /// CroppingMarkPolocy用
        /// 補正係数の取得
        /// </summary>
        double Coefficient { get; }
        /// <summary>
        /// 出力用の情報作成
        /// </summary>
        /// <returns></returns>
        OutputRawDataModel CreateOutputRawDataModel();
        /// <summary>
        /// 補正値の計算
        /// </summary>
        void CalcCoefficient(double printer_settings_wiidth);
    }
}
