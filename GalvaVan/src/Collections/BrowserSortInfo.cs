/*
 * Defines a sort option (key, direction and display label) and an observable list preloaded with
 * four options. The labels come from a string table. A current index starts at zero.
 */
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using GalvaVan.Common;

namespace GalvaVan.Collections
{
    /// <summary>
    /// ブラウザウィンドウ用ソート情報
    /// </summary>
    public class BrowserSortInfo
    {
        /// <summary>
        /// ソートのキー
        /// </summary>
        public string SortBy { get; set; }
        /// <summary>
        /// ソートの方向
        /// </summary>
        public ListSortDirection SortDirection { get; set; }
        /// <summary>
        /// 表示名
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BrowserSortInfo()
        {
            // Defaults keep unset properties non-null: empty strings and ascending.
            this.SortBy = "";
            this.SortDirection = ListSortDirection.Ascending;
            this.DisplayName = "";
        }
    }

    /// <summary>
    /// ブラウザウィンドウ用ソート情報のコレクションへのアクセスを提供します。
    /// </summary>
    public sealed class BrowserSortInfoCollection : ObservableCollection<BrowserSortInfo>
    {
        #region properties

        /// <summary>
        /// 現在選択されているソート条件インデックス
        /// </summary>
        public int CurrnetIndex;

        #endregion

        #region methods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BrowserSortInfoCollection()
        {
            // Each new instance is filled at construction, so it always starts with the four
            // entries.
            this.Initialize();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialize()
        {
            // Each label is the first table entry whose Key matches. First throws
            // InvalidOperationException if no entry has that key.
            var stringTable = new StringTableHolder("BrowserSortInfoCollection");

            // ソート情報を追加
            this.Add(new BrowserSortInfo { SortBy = "Name", SortDirection = ListSortDirection.Ascending, DisplayName = stringTable.Where(x => x.Key == "NameAscending").First().Value });
            this.Add(new BrowserSortInfo { SortBy = "Name", SortDirection = ListSortDirection.Descending, DisplayName = stringTable.Where(x => x.Key == "NameDescending").First().Value });
            // For RefixDate, descending is added before ascending, unlike Name. So index 2 is
            // RefixDate descending and index 3 is RefixDate ascending.
            this.Add(new BrowserSortInfo { SortBy = "RefixDate", SortDirection = ListSortDirection.Descending, DisplayName = stringTable.Where(x => x.Key == "RefixDateDescending").First().Value });
            this.Add(new BrowserSortInfo { SortBy = "RefixDate", SortDirection = ListSortDirection.Ascending, DisplayName = stringTable.Where(x => x.Key == "RefixDateAscending").First().Value });
            // Zero selects the first entry added, Name ascending. This is a plain field that the
            // collection does not adjust when items change.
            this.CurrnetIndex = 0;
        }
        #endregion
    }
}
