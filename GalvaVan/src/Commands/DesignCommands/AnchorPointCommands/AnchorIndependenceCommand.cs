/*
 * Command that releases the selected anchors of a curve from their relation and leaves them
 * selected. CanExecuteChanged is raised whenever the shared CurveGraphic.SelectAnchorList
 * collection changes, and CanExecute reports true while that list holds any anchor. Execute works
 * on the first selected item, and stops with a message box if it is not a CurveGraphic with a
 * CurveAdorner. Otherwise it records the prior document state, sets IsRelate to false on each
 * selected anchor's XElement, reselects the anchor and then commits the undo step.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Adorners;
using GalvaVan.Common;
using GalvaVan.Graphic;
using GalvaVan.ViewModel;
using GalvaVan.Utilities;

namespace GalvaVan.Commands.DesignCommands.AnchorPointCommands
{
    /// <summary>
    /// アンカー独立コマンド.
    /// </summary>
    public class AnchorIndependenceCommand : ICommand
    {
        /// <summary>
        /// 実行判定変更通知用ハンドラ
        /// </summary>
        private EventHandler _CanExecuteChanged;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AnchorIndependenceCommand()
        {
            // Subscribes to a static collection, so the handler stays attached for as long as that
            // collection lives; each change raises CanExecuteChanged.
            CurveGraphic.SelectAnchorList.CollectionChanged += SelectAnchorList_CollectionChanged;
        }

        /// <summary>
        /// アンカー選択動作
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">NotifyCollectionChangedEventArgs</param>
        void SelectAnchorList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this._CanExecuteChanged != null)
            {
                this._CanExecuteChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// アンカー選択が変更されたときに呼ばれ実行判定に影響を及ぼす
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { this._CanExecuteChanged += value; }
            remove { this._CanExecuteChanged -= value; }
        }
        /// <summary>
        /// 可能性のチェック
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>可否</returns>
        public bool CanExecute(object parameter)
        {
            bool canExecute = false;
            // 選択アンカーが1つでも存在すれば実行可
            if (CurveGraphic.SelectAnchorList.Count > 0)
            {
                canExecute = true;
            }
            return canExecute;
        }

        /// <summary>
        /// コマンドの実行.
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        public void Execute(object parameter)
        {
            var curveGraphic = SelectorUtility.Instance.SelectedItems[0] as CurveGraphic; // 選択されてるのがカーブグラフィックだった場合
            if (curveGraphic == null || !(curveGraphic.adorner is CurveAdorner))
            {
                MessageBox.Show("AnchorInsertCommand::Excute()\nAnchor is not Selected!\n");
                return;
            }

            // Called before any attribute is changed, with TransitionUndoRedoList at the end, so
            // the IsRelate edits fall between the two calls.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            // Copies the anchors before ClearSelectAnchor runs, so the loop walks the anchors that
            // were selected when Execute began.
            ObservableCollection<AnchorPoints> selectAnchorList
                = new ObservableCollection<AnchorPoints>(curveGraphic.selectAnchor);

            // 選択アンカー消去
            (curveGraphic.adorner as CurveAdorner).ClearSelectAnchor();
            // 管理しているアンカーを解放→選択状態にする
            foreach (AnchorPoints point in selectAnchorList)
            {
                var PointX = point.DataContext as XElement;
                // Each anchor's DataContext is cast to XElement, and its IsRelate attribute is set
                // to false before the adorner selects that element again.
                XElementUtility.SetAttribute(PointX.Attribute("IsRelate"), false);

                // 選択
                (curveGraphic.adorner as CurveAdorner).SelectAnchor(PointX);
            }

            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }
    }
}
