/*
 * Holds the single shared model of the open design: a live collection of XElements plus undo and
 * redo stacks of document snapshots, newest first in each LinkedList. Initilaize must run before
 * Undo, Redo or AddDesignObjectNode, because it supplies the object tree model those methods call.
 * An edit is recorded in two steps: SetPreviousDocument takes a deep copy of the document, and
 * TransitionUndoRedoList pushes that copy onto the undo stack and empties the redo stack. Undo and
 * Redo swap the document with the head of the opposite stack, raise change notices, rebuild the
 * object tree and clear the selection.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Windows.Xps;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Ink;
using Rect = System.Windows.Shapes.Rectangle;
using GalvaVan.Utilities;
using System.Windows;
using GalvaVan.Collections;
using GalvaVan.Dictionary;
using System.Xml.Schema;
using GalvaVan.ViewModel.Interface;

namespace GalvaVan.ViewModel
{ 
    /// <summary>
    /// デザインエリアモデル.
    /// </summary>
    public class MasterDesignDataModel : TorvaTroDataModel, IDataTemplateSelectorType, IPenThicknessScale
    {
        /// <summary>
        /// Created once when the type is first used; the constructor is private, so GetInstance
        /// always returns this object.
        /// </summary>
        private static MasterDesignDataModel singleton = new MasterDesignDataModel();
        private DesignObservableCollection _designDocument = new DesignObservableCollection();
        /// <summary>
        /// Pending snapshot of the document taken before an edit; emptied once
        /// TransitionUndoRedoList has pushed it.
        /// </summary>
        private DesignObservableCollection _previousDocument = new DesignObservableCollection();
        private LinkedList<DesignObservableCollection> _undoList = new LinkedList<DesignObservableCollection>();
        private LinkedList<DesignObservableCollection> _redoList = new LinkedList<DesignObservableCollection>();
        private ObjectManagerViewModel _objectViewModel;
        private int _designID;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        private MasterDesignDataModel()
        {
            // Set through the field so that no BackgroundPrintStopChanged event fires during
            // construction.
            _isBackgroundPrintStop = true;

        }

        /// <summary>
        /// インスタンスを独自に生成するメソッド.
        /// </summary>
        /// <returns>生成したオブジェクト.</returns>
        public static MasterDesignDataModel GetInstance()
        {
            return singleton;
        }

        /// <summary>
        /// 図形のみのドキュメントデータ(グループ要素を抜いた)
        /// </summary>
        public DesignObservableCollection ShapesDocument
        {
            get
            {
                // Rebuilt from _designDocument on every read, which is why Undo and Redo raise a
                // ShapesDocument change so bindings query it again.
                return new DesignObservableCollection(
                    (from s in _designDocument
                     where (s.Name.LocalName != "FixedLayer" &&
                            s.Name.LocalName != "FlexibleLayer" &&
                            s.Name.LocalName != "Group")
                     select s));
            }
        }

        /// <summary>
        /// 描画用オブジェクトコレクション
        /// </summary>
        public DesignObservableCollection DesignDocument
        {
            get
            {
                return _designDocument;
            }
        }

        /// <summary>
        /// デザイン用オブジェクトツリーモデル.
        /// </summary>
        public ObjectManagerViewModel ObjectManagerViewModel
        {
            get
            {
                return _objectViewModel;
            }
        }

        public void AddDesignObjectNode(int id, int state, string keyword, string typename)
        {
            // Requires Initilaize to have set the object tree model first.
            _objectViewModel.AddDesignObjectNode(id, state, keyword, typename);
        }

        /// <summary>
        /// デザインID.
        /// </summary>
        public int DesignID
        {
            get
            {
                return _designID;
            }
        }

        /// <summary>
        ///  Undo読込前のデータ
        /// </summary>
        public void SetPreviousDocument()
        {
            _previousDocument.Clear();
            foreach (var item in _designDocument)
            {
                // The XElement copy constructor copies the whole subtree, so later edits to the
                // live elements leave the snapshot as it was.
                XElement element = new XElement(item);   // XElementをコピー
                _previousDocument.SimpleAdd(element);
            }
        }

        /// <summary>
        /// True while a snapshot taken by SetPreviousDocument waits for its TransitionUndoRedoList.
        /// </summary>
        public bool HasPreviousDocument
        {
            // Counts elements, so a snapshot of an empty design also reads as false.
            get { return _previousDocument.Count > 0; }
        }

        /// <summary>
        /// _previousDocumentの内容をクリアする。
        /// </summary>
        public void ClearPreviousDocument()
        {
            _previousDocument.Clear();
        }

        /// <summary>
        /// Undo/Redoリストをクリアする
        /// </summary>
        public void ClearUndoRedoList()
        {
            _undoList.Clear();
            _redoList.Clear();
        }

        /// <summary>
        /// データを初期化する.
        /// </summary>
        /// <param name="designID">デザインID.</param>
        /// <param name="shapesDocument">図形のドキュメント.</param>
        /// <param name="objectViewModel">オブジェクトツリーモデル.</param>
        public void Initilaize(int designID, DesignObservableCollection shapesDocument, ObjectManagerViewModel objectViewModel)
        {
            _objectViewModel = objectViewModel;

            // The caller's collection is adopted by reference, not copied.
            _designDocument = shapesDocument;
            _designID = designID;

            ClearUndoRedoList();            // Undo/Redoリスト初期化
            SelectorUtility.Instance.UnSelectedAllItems();  // 選択オブジェクトクリア
            SendPropertyChanged("GroupDocument");           // グループドキュメント更新通知

            GroupedGraphicUtility.GroupList.Clear();        // グループリストをクリア
        }

        /// <summary>
        /// 選択中データのうち、削除して無効になったものの参照を破棄する
        /// </summary>
        private void RefineSelectedDocument()
        {
            // Undo and Redo replace every element, so selected references would point at elements
            // that are no longer in the document.
            MasterDesignViewModel.GetInstance().ClearSelectedDocument();
            MasterDesignViewModel.GetInstance().SelectedGraphicContextBar.Clear();
        }

        /// <summary>
        /// Undoリストの件数を取得する.
        /// </summary>
        /// <returns>Undoリストの件数.</returns>
        public int GetUndoListCount()
        {
            return _undoList.Count;
        }

        public void Undo()
        {
            if (_undoList.Count == 0) { return; }

            // Example: with undo [B, A] (B newest) and current C, Undo leaves redo [C], current B
            // and undo [A]; Redo then restores undo [B, A], current C and an empty redo list.
            DesignObservableCollection existingDocument = new DesignObservableCollection(XElementUtility.CopyXElementCollection(_designDocument));
            _redoList.AddFirst(existingDocument);
            _designDocument.Clear();

            // The snapshot's own elements become the document, and the snapshot is then removed
            // from the list, so no stack entry still holds them.
            foreach(XElement item in _undoList.First.Value)
            {
                _designDocument.SimpleAdd(item);
            }
            _undoList.RemoveFirst();


            SendPropertyChanged("ShapesDocument");
            SendPropertyChanged("GroupDocument");
            // The object tree is rebuilt from the restored document under the current design ID.
            _objectViewModel.Update(_designID, _designDocument);

            RefineSelectedDocument();
        }

        public void TransitionUndoRedoList()
        {
            //// 直前に描画した図面をコレクションに格納
            DesignObservableCollection existingDocument = new DesignObservableCollection(XElementUtility.CopyXElementCollection(this._previousDocument));
            // Only the first recorded step marks a tab as edited, and only when exactly one open
            // tab shows this design ID.
            if (this._undoList.Count() == 0)
            {
                var pages = MainWindowViewModel.GetInstance().TabPageViewModels.Where(x => x is DesignPageViewModel && (x as DesignPageViewModel).DesignID == _designID);    // TabにあるDesignPageViewModelを検索
                
                // Undo最初の場合にIsEditedをONにする
                if (pages != null && (pages.Count() == 1))
                {
                    (pages.First() as DesignPageViewModel).IsEdited = true;
                    // Save All asks again whether any tab has edits.
                    OnSaveAllCommandChanged();
                }
            }

            this._undoList.AddFirst(existingDocument);
            // A new edit makes the redo history unreachable, so it is dropped.
            _redoList.Clear();
           // Emptying the snapshot makes HasPreviousDocument false until the next
           // SetPreviousDocument.
           _previousDocument.Clear();
        }

        /// <summary>
        /// Snapshots and pushes in one call, so the recorded step is the document as it stands now;
        /// any pending snapshot is replaced.
        /// </summary>
        public void DeterminateUndoRedoList()
        {
            this.SetPreviousDocument();
            this.TransitionUndoRedoList();
        }

        public int GetRedoListCount()
        {
            return _redoList.Count;
        }

        public void Redo()
        {
            if (_redoList.Count == 0) { return; }

            DesignObservableCollection existingDocument = new DesignObservableCollection(XElementUtility.CopyXElementCollection(_designDocument));
            _undoList.AddFirst(existingDocument);
            _designDocument.Clear();

            foreach (XElement item in _redoList.First.Value)
            {
                _designDocument.SimpleAdd(item);
            }
           _redoList.RemoveFirst();

            SendPropertyChanged("ShapesDocument");
            SendPropertyChanged("GroupDocument");
            _objectViewModel.Update(_designID, _designDocument);
            RefineSelectedDocument();
        }

        public int DataTemplateSelectorType
        {
            get
            {
                // Tells the template selector to use the graphic template for this model.
                return (int)DataTemplateType.Graphic;
            }
        }

        /// <summary>
        /// 線の太さの倍率.
        /// </summary>
        /// <returns></returns>
        public double PenThicknessScale
        {
            get
            {
                // Fixed at 1, so pen thickness is drawn unscaled in the design area.
                return 1;
            }
        }

        /// <summary>
        /// バックグラウンドプリントを停止する
        /// </summary>
        /// <returns></returns>
        private bool _isBackgroundPrintStop;
        public bool IsBackgroundPrintStop
        {
            get
            {
                return _isBackgroundPrintStop;
            }
            set
            {
                // The event fires on every set, even when the value does not change.
                _isBackgroundPrintStop = value;
                BackgroundPrintStopEvent();
            }
        }

        public event EventHandler BackgroundPrintStopChanged;
        public void BackgroundPrintStopEvent()
        {
            if (BackgroundPrintStopChanged != null)
            {
                // Handlers get null for both sender and arguments, so they must read the new state
                // from this singleton.
                BackgroundPrintStopChanged(null, null);
            }
        }

        public event EventHandler MouseInputChanged;
        public void OnMouseInputChanged()
        {
            if (MouseInputChanged != null)
            {
                MouseInputChanged(null, null);
            }
        }

        public event EventHandler SaveAllCommandChanged;
        public void OnSaveAllCommandChanged()
        {
            if (SaveAllCommandChanged != null)
            {
                SaveAllCommandChanged(null, null);
            }
        }

        /// <summary>
        /// グループXMLの集合
        /// </summary>
        public DesignObservableCollection GroupDocument
        {
            get
            {
                // Only Group elements with more than one int descendant, at any depth, are
                // included; a group with one or none is left out.
                return new DesignObservableCollection((from s in _designDocument
                                                       where (s.Name.LocalName == "Group" && s.Descendants("int").Count() > 1)
                                                       select s));
            }
        }

       /// <summary>
       /// グループ化警告表示をデコレートしていたオブジェクトをUnselectProcessで閉じたときもとに戻す
       /// </summary>
        public void UnSelectedGroupDocument()
        {
            foreach(var item in this.GroupDocument)
            {
                // Only flags that are set are written, so other groups are not modified.
                if (XElementUtility.GetXElementIsDecorate(item) == true)
                {
                    XElementUtility.SetXElementIsDecorate(item, false);
                }
            }

            // The shared group list is emptied even when no group was decorated.
            GroupedGraphicUtility.GroupList.Clear();
        }
    }
}
