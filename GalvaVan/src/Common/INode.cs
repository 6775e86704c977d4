using System.Collections.ObjectModel;

namespace GalvaVan.Common
{
    /// <summary>
    /// ツリー構造を表現したコレクションへアクセスする際の最上位のインターフェースを提供
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface INode<T>
    {
        /// <summary>
        /// 子ノード
        /// </summary>
        ObservableCollection<T> Nodes { get; set; }
        /// <summary>
        /// キーワード
        /// </summary>
        string Keyword { get; set; }
        /// <summary>
        /// 状態
        /// </summary>
        int State { get; set; }
        /// <summary>
        /// ツリーオブジェクトが選択されているか
        /// </summary>
        bool IsSelected { get; set; }
        /// <summary>
        /// ツリーオブジェクトが展開されているか
        /// </summary>
        bool IsExpanded { get; set; }
    }
}
