/*
 * Singleton that tracks the main window's tab pages in an observable list of page view models,
 * together with the main TabControl and main Window, both assigned from outside. Pages are added
 * and removed by reference or by design ID. DeleteTabPage() prunes design pages whose design
 * property no longer exists in DataPool. OpenMainTab switches the visible tab through MainTab and
 * does nothing until MainTab is assigned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DataPool.Project;
using DataPool;

namespace GalvaVan.ViewModel
{
    /// <summary>
    /// ビューモデルの頭頂の一つ＝メインウィンドウ用ビューモデル
    /// シングルトンオブジェクトで、内向きビューモデル
    /// </summary>
    public class MainWindowViewModel : TorvaTroDataModel
    {
        #region プロパティ

        private ObservableCollection<BasePageViewModel> _tabPageViewModels
                                    = new ObservableCollection<BasePageViewModel>();

        /// <summary>
        /// A public field set from outside; OpenMainTab checks it for null before use.
        /// </summary>
        public System.Windows.Controls.TabControl MainTab;

        public ObservableCollection<BasePageViewModel> TabPageViewModels
        {
            get
            {
                return _tabPageViewModels;
            }

            private set
            {
               _tabPageViewModels = value;
            }
        }

        public BrowsePageViewModel BrowsePageViewModel
        {
            get
            {
                // The browse page is assumed to be the first tab. With no tabs this returns null,
                // and so does a first tab of some other page type.
                return _tabPageViewModels.FirstOrDefault() as BrowsePageViewModel;
            }
        }

        /// <summary>
        /// メタリックインク使用フラグ
        /// </summary>
        public bool IsMetalicUse { get; set; }
        #endregion 

        #region コンストラクタ

        // コンストラクタをprivate 化して 外部からのnewを不許可とした。
        private MainWindowViewModel() { }

        // singleton オブジェクト 外部からのアクセスは、GetInstance()で行う。
        private static MainWindowViewModel singleton = new MainWindowViewModel();

        /// <summary>
        /// singletonオブジェクトを返す
        /// </summary>
        public static MainWindowViewModel GetInstance()
        {
            // The instance is created by the static field initializer, so every caller shares the
            // same one.
            return singleton;
        }
        #endregion

        #region 文章編集ページ管理メソッド
        /// <summary>
        /// 文章編集ページの参照を加える
        /// </summary>
        /// <param name="item"></param>
        public void AddTabPage(BasePageViewModel item)
        {
            // There is no duplicate check, so adding the same page twice lists it twice.
            _tabPageViewModels.Add(item);
        }

        /// <summary>
        /// 文章編集ページの参照を消す
        /// </summary>
        /// <param name="item"></param>
        public void DeleteTabPage(BasePageViewModel item)
        {
            // Removes only the first occurrence; a page not in the list is ignored.
            _tabPageViewModels.Remove(item);
        }

        /// <summary>
        /// idのタブを消す
        /// </summary>
        /// <param name="id"></param>
        public void DeleteTabPage(int id)
        {
            foreach (var item in TabPageViewModels)
            {
                // Pages other than DesignPageViewModel are skipped, and only the first design page
                // with the ID is removed.
                if (item is DesignPageViewModel)
                {
                    if ((item as DesignPageViewModel).DesignID != id)
                    {
                        continue;
                    }
                    else
                    {
                        DeleteTabPage(item);
                        // The break is required: removing from the collection being enumerated
                        // would make the next MoveNext throw InvalidOperationException.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// デザインプロパティが存在しなくなった文字編集ページを消す。
        /// </summary>
        public void DeleteTabPage()
        {
            // Select is lazy, so the design properties are read again each time Contains runs
            // below.
            var dids = DataPool.DataPool.Instance.DesignProperties.Select(x => x.PropertyId);

            if (dids == null)
            {
                return;
            }

            // IDs are collected first and pages removed afterwards, because removing inside the
            // foreach would invalidate the enumerator.
            var deleteTabPage = new List<int>();

            foreach (var item in TabPageViewModels)
            {
                // 文字編集ページ && 参照を切られているかどうか
                if (item is DesignPageViewModel && !dids.Contains((item as DesignPageViewModel).DesignID))
                {
                    deleteTabPage.Add((item as DesignPageViewModel).DesignID);
                }
            }

            deleteTabPage.ForEach(x => DeleteTabPage(x));

        }

        /// <summary>
        /// 文字編集ページをアクティブにする
        /// </summary>
        /// <param name="index"></param>
        public void OpenMainTab(int index)
        {
            if (MainTab != null)
            {
                MainTab.SelectedIndex = index;
            }
        }
        #endregion 

        #region メインウィンドウのViewタイプ
        /// <summary>
        /// メインウィンドウ
        /// </summary>
        public System.Windows.Window MainWindow { get; set; }
        #endregion
    }
}
