namespace GalvaVan.PostProcessors
{
    /// <summary>
    /// ポストプロセッサのベースクラス
    /// </summary>
    public abstract class PostProcessor
    {                
        /// <summary>
        /// ファイルにデータを書き込みます。
        /// </summary>
        public abstract void Excute();		
    }
}
