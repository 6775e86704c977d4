namespace GalvaVan.ViewModel.Interface
{
    /// <summary>
    /// プロパティパネルのテンプレート切り替え番号の取得を提供
    /// </summary>
    public interface IDataTemplateSelectorType
    {
        /// <summary> オブジェクトのプロパティパネルに表示するテンプレートの番号を取得する </summary>
        int DataTemplateSelectorType { get; }
    }
}
