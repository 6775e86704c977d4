/*
 * Implements the application-wide Select All command for the design surface. OnCanExecute blocks
 * it while a curve or graphic is being drawn. ExecuteSelectAll replaces the current selection with
 * every element of the shared shapes document and marks each one decorated. It then rebuilds the
 * context bar list from the selection count: a single element gets the bar keyed by its element
 * name, and several elements get the multi-selection bar.
 */
using System.Linq;
using System.Windows.Input;
using SDK = GalvaVan;
using DataPool;
using DataPool.Project;
using GalvaVan.ViewModel;
using GalvaVan.Common;
using GalvaVan.Thumbs;
using System.Xml.Linq;
using GalvaVan.Utilities;
using GalvaVan.Dictionary;
using GalvaVan.GraphicDesignContextBar;
using Utils = GalvaVan.Utilities;

namespace GalvaVan.Commands.DesignCommands
{
    class DesignSelectAllCommand : SDK.Commands.ExecutorCommand
    {
        public DesignSelectAllCommand()
            : base(ApplicationCommands.SelectAll)
        {
        }

        /// <summary>
        /// 実行可能かどうかを設定する
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public override void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool enable = false;

            // 描画中の場合は実行不可
            if (DrawCurvePanel.Instance.Drawing || DrawGraphicThumb.Instance.Drawing)
            {
                e.CanExecute = enable;
                Utils.MenuItemUtility.EnableMenuItemSelectAll(enable);
                return;
            }

            // The menu item is enabled only when the shapes document holds at least one element.
            if ( MasterDesignDataModel.GetInstance().ShapesDocument.Count > 0)
            {
                enable = true;
            }

            e.CanExecute = true;
            Utils.MenuItemUtility.EnableMenuItemSelectAll(enable);
        }

        /// <summary>
        /// C コマンド
        /// </summary>
        /// <param name="sender">送信オブジェクト</param>
        /// <param name="e">イベント引数</param>
        public override void OnExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ExecuteSelectAll();
        }

        /// <summary>
        /// C コマンド
        /// </summary>
        public static void ExecuteSelectAll()
        {
            // An empty shapes document returns here and leaves the current selection and context
            // bar untouched.
            if ( MasterDesignDataModel.GetInstance().ShapesDocument.Count < 1 )
            {
                return;
            }

            // 前回の選択要素を削除する
            MasterDesignViewModel.GetInstance().ClearSelectedDocument();

            // 選択要素を選択状態から解除する。
            SelectorUtility.Instance.UnSelectedAllItems();

            // 全要素取得
            foreach (XElement document in MasterDesignDataModel.GetInstance().ShapesDocument)
            {
                // 選択情報を追加する
                MasterDesignViewModel.GetInstance().AddSelectedDocument(document);
            }

            // 選択された要素を選択中に設定します
            foreach (XElement document in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                // 選択状態に設定
                XElementUtility.SetXElementIsDecorate(document, true);
            }

            // コンテキストメニューのリストをクリア
            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();

            // The context bar list was cleared just above, so the bar that either helper adds
            // lands at index 0, which is the index both helpers initialize. With zero selected
            // elements the list stays empty.
            switch ( MasterDesignViewModel.GetInstance().SelectedDocument.Count)
            {
                case 0:
                    return;

                case 1:
                    SetGraphicContextBar();
                    break;

                default:
                    SetMultiContextBar();
                    break;
            }
        }

        /// <summary>
        /// General,Text,Barを描画
        /// </summary>
        private static void SetGraphicContextBar()
        {
            // 描画タイプを取得
            string typeName = MasterDesignViewModel.GetInstance().SelectedDocument[0].Name.LocalName;

            // 描画タイプごとにコンテキストメニューを表示する
            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Add(GraphicContextBarDictionary.Instance[typeName] as GraphicContextBar);
            // The bar is looked up by the first selected element's local name and initialized with
            // that element. Index 0 is the bar just added only because ExecuteSelectAll clears the
            // list before calling this.
            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar[0].InitializedContextBar(MasterDesignViewModel.GetInstance().SelectedDocument[0]);
        }

        /// <summary>
        /// Multi設定
        /// </summary>
        private static void SetMultiContextBar()
        {
            string typeName = GraphicContextBarDictionary.Instance.Multi;

            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Add(GraphicContextBarDictionary.Instance[typeName] as GraphicContextBar);
            // Unlike the single-element case, the bar is initialized with null instead of a
            // selected element.
            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar[0].InitializedContextBar(null);
        }
    }
}
