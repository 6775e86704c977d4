/*
 * Runs the object tree panel: it binds four toolbar buttons to commands, gives each an icon
 * callback, and moves the selected tree nodes by drag and drop. A left press records its position
 * and event args and selects the node under the pointer. A later move past the system drag
 * distance calls DragStart, which checks the selection, adds a small ghost adorner and runs the
 * blocking DoDragDrop. During that call DragOver moves the ghost, scrolls, and asks a dictionary
 * keyed by the target's State whether the drop is allowed. Drop runs the matching action and
 * rebuilds the view model, and FinalizeDragDrop then resets the shared drag fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using GalvaVan.ControlLibrary;
using GalvaVan.Common;
using GalvaVan.Dictionary;
using GalvaVan.PrimitiveControls;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System.Xml.Linq;
using GalvaVan.Commands;

namespace GalvaVan.ControlLibrary
{
    public partial class ObjectManager : UserControl
    {
        /// <summary>
        /// Base of the icon URIs; each enable callback below appends a normal or an _ignore file
        /// name to it.
        /// </summary>
        private static string imagePath = @"pack://application:,,,/GalsaVio;component/ObjectManager/Images/";

        /// <summary>
        /// True while dragging is in progress
        /// </summary>
        private bool _isDragging;

        /// <summary>
        /// Position of the press, relative to this control; PreviewMouseMove measures against it to
        /// decide when a drag begins.
        /// </summary>
        private Point startPos;

        /// <summary>
        /// Element that was pressed when the drag began; Drop reads its DataContext as the source
        /// node, and null there means the drag did not start in this panel.
        /// </summary>
        private FrameworkElement _dragControl;

        private AdornerLayer _layer;

        /// <summary>
        /// Non-null only from a successful DragStart until FinalizeDragDrop, so DragOver moves the
        /// ghost only during a drag begun here.
        /// </summary>
        private DragAdorner _adorner;

        /// <summary>
        /// Pointer position when the drag starts; AutoVerticalScroll measures against this, not
        /// against startPos.
        /// </summary>
        private Point _startedPoint;
        /// <summary>
        /// ドラッグ中に受け取ったイベントを保持し、ドラッグ終了時に破棄する
        /// </summary>
        private MouseButtonEventArgs _reserveEventArgs;

        public static void Main()
        {
        }

        public ObjectManager()
        {
            // Must run first, because the button fields used below are created by it.
            InitializeComponent();

            // The callbacks go into static slots on ObjectManagerUtility and capture this
            // instance's buttons, so constructing another ObjectManager replaces them.
            SetButtonAction();

            // The static list is cleared so that it holds only this instance's four buttons, in
            // the order new layer, delete, group, ungroup, which is the order passed to the
            // binding call below.
            ObjectManagerUtility.buttons.Clear();
            ObjectManagerUtility.buttons.Add(this.bt_newlayer);
            ObjectManagerUtility.buttons.Add(this.bt_obj_delete);
            ObjectManagerUtility.buttons.Add(this.bt_group);
            ObjectManagerUtility.buttons.Add(this.bt_ungroup);

            (MasterDesignDataModel.GetInstance().ObjectManagerViewModel as GalvaVan.ViewModel.TorvaTroDataModel).InitializeButtonCommandBinding(ObjectManagerCommandsGovernor.Instance,
                new UIElement[]{ 
                    ObjectManagerUtility.buttons[0]
                    , ObjectManagerUtility.buttons[1] 
                    
                    , ObjectManagerUtility.buttons[2]
                    , ObjectManagerUtility.buttons[3]
                });

            // Delete, Ctrl+C and Ctrl+V act on the tree's nodes while the focus is in this panel;
            // bound here rather than on the window, where they would reach a hidden design from
            // the browse tab. The commands read the active design's view model when they run.
            (MasterDesignDataModel.GetInstance().ObjectManagerViewModel as GalvaVan.ViewModel.TorvaTroDataModel).InitializeKeyBoardBinding(this, ObjectManagerCommandsGovernor.Instance,
                "Delete", "Copy", "Paste");
        }
        
        /// <summary>
        /// MouseDownのタイミングでDragFunction内でXY座標を入力値にし、実際にドロップされた場所で発火するドラッグ＆ドロップの実装を
        /// MouseMoveのタイミングでMouseのヴィジュアルを更新し、離すタイミングの座標で配置する実装に変更
        /// </summary>
        /// <param name="sender">ObjectManagerのtreeview</param>
        /// <param name="e"></param>
        private void objectmanager_treeview_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Presses during a drag are ignored, so the saved args and start point stay those of
            // the press that began it.
            if(!_isDragging)
            {   
                this.startPos = e.GetPosition(this);
                // DragStart later receives these saved args instead of the move's args, so its
                // OriginalSource is the element that was pressed.
                _reserveEventArgs = e;

                // Only a press on an element whose DataContext is a tree node changes the
                // selection; a press elsewhere still records the start.
                if(e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).DataContext is DesignObjectTreeNode)
                {
                    DesignObjectTreeNode node = (e.OriginalSource as FrameworkElement).DataContext as DesignObjectTreeNode;

                    (this.DataContext as ObjectManagerViewModel).SelectedItemChangedHandler(node);

                    (this.DataContext as ObjectManagerViewModel).CurrentNode(node);
                    
                }
            }
        }
        /// <summary>
        /// MouseDownのタイミングでDragFunction内でXY座標を入力値にし、実際にドロップされた場所で発火するドラッグ＆ドロップの実装を
        /// MouseMoveのタイミングでMouseのヴィジュアルを更新し、離すタイミングの座標で配置する実装に変更
        /// </summary>
        /// <param name="sender">ObjectManagerのtreeview</param>
        /// <param name="e"></param>
        private void objectmanager_treeview_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves without the left button held never start a drag.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point nPos = e.GetPosition(this);
                // FinalizeDragDrop nulls the saved args, so further moves after a drop start
                // nothing until the next press.
                if (_reserveEventArgs != null)
                {
                    // Either axis is enough. For example, with a threshold of 4, a move from X=100
                    // to X=105 gives a delta of 5 and starts the drag.
                    if ((Math.Abs(nPos.X - startPos.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                        (Math.Abs(nPos.Y - startPos.Y) > SystemParameters.MinimumVerticalDragDistance))
                    {
                        DragStart(_reserveEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Returns every drag field to its idle value. It runs on each early exit of DragStart and
        /// after DoDragDrop returns, so the next press starts clean.
        /// </summary>
        private void FinalizeDragDrop()
        {
            if (this._adorner != null)
            {
                AdornerLayer.GetAdornerLayer(this).Remove(this._adorner);
            }
            this._adorner = null;
            this._isDragging = false;
            this._reserveEventArgs = null;
            this._dragControl = null;
        }

        private void DragStart(MouseEventArgs e)
        {
            _dragControl = e.OriginalSource as FrameworkElement;

            if (_dragControl == null || !(_dragControl.DataContext is DesignObjectTreeNode))
            {
                FinalizeDragDrop();
                return;
            }
            // An empty selection leaves nothing to move.
            if ((DataContext as ObjectManagerViewModel).SelectedNode.Count == 0)
            {
                FinalizeDragDrop();
                return;
            }
            // The whole selection is dragged, not only the pressed node.
            var ids = new List<int>((DataContext as ObjectManagerViewModel).SelectedNode.Select(x => x.ID));

            // A false result ends the attempt before any ghost is shown.
            if (!ObjectManagerUtility.IsPrepareAllow(ids))
            {
                FinalizeDragDrop();
                return;
            }

            // The ghost is a 10 by 10 rectangle, handed to DragAdorner with 0.7.
            Rectangle ghostRectangle = new Rectangle();
            ghostRectangle.Height = 10;
            ghostRectangle.Width = 10;

            _adorner = new DragAdorner(this, ghostRectangle, 0.7);
            _layer = AdornerLayer.GetAdornerLayer(this);
            _layer.Add(_adorner);
            // Set before DoDragDrop, so presses that arrive during the drag are ignored by the
            // press handler.
            _isDragging = true;
            _startedPoint = e.GetPosition(this);

            System.Console.Write("Before_DoDragDrop\n");
            try
            {
                // DoDragDrop blocks until a drop or a cancel, and DragOver and Drop fire inside
                // it; so FinalizeDragDrop runs only after Drop has used _dragControl.
                DragDrop.DoDragDrop(_dragControl, e.Source, DragDropEffects.Move);
                FinalizeDragDrop();
            }
            catch (NotSupportedException ne)
            {
                System.Console.WriteLine(ne.Message);
            }
        }

        private void objectmanager_treeview_Drop(object sender, DragEventArgs e)
        {
            // The drop target is the node bound to the element under the drop point.
            DesignObjectTreeNode target = (((FrameworkElement)e.OriginalSource).DataContext) as DesignObjectTreeNode;

            // _dragControl is set only by DragStart: a drop from outside the panel (a file) moves
            // nothing.
            if (target == null || _dragControl == null)
                return;

            DesignObjectTreeNode dragsource = _dragControl.DataContext as DesignObjectTreeNode;
            // Dropping a node onto itself does nothing.
            if (target == dragsource)
                return;

            var ids = new List<int>((DataContext as ObjectManagerViewModel).SelectedNode.Select(x => x.ID));
            // The action is picked by the target's State and gets the target ID plus every
            // selected ID, matching the allow check made in DragOver.
            ObjectManagerExcuteDropDictionary.Instance[target.State](target.ID, ids);

            // After the move, the document is processed again and the view model is rebuilt from
            // the current design ID and document; then listeners are told that ShapesDocument
            // changed.
            MasterDesignDataModel.GetInstance().DesignDocument.RegexCollection();
            (DataContext as ObjectManagerViewModel).Update(MasterDesignDataModel.GetInstance().DesignID, MasterDesignDataModel.GetInstance().DesignDocument);

            MasterDesignDataModel.GetInstance().SendPropertyChanged("ShapesDocument");

            //点線の枠を元のスタイルに戻すためにIsDecorateをFalseに設定しプロパティエディット情報に更新させる
            foreach (var id in ids)
            {
                // Compared as text, because the element's ID is read as a string; every element
                // whose ID matches has its decoration cleared.
                string idText = id.ToString();
                foreach (var element in MasterDesignDataModel.GetInstance().DesignDocument)
                {
                    if (XElementUtility.GetXElemnetPropertyId(element) == idText)
                    {
                        XElementUtility.SetXElementIsDecorate(element,false);
                    }
                }
            }

            //ハイライト線を削除する
            MasterDesignViewModel.GetInstance().ClearSelectedDocument();
        }

        private void objectmanager_treeview_DragOver(object sender, DragEventArgs e)
        {
            // Null when the pointer is over an element that is not bound to a tree node; the allow
            // check below then rejects the drop.
            DesignObjectTreeNode target = (((FrameworkElement)e.OriginalSource).DataContext) as DesignObjectTreeNode;

            if (_adorner != null)//目印の要の棒線？のリストビューの位置に応じて位置を調整する 
            {
                // The ghost follows the pointer, in this control's coordinates.
                _adorner.LeftOffSet = e.GetPosition(this).X ;
                _adorner.TopOffSet = e.GetPosition(this).Y;
            }

            //下記に該当しない場合、ドラッグ&ドロップのカーソルを"禁止"に表示する
            e.Effects = DragDropEffects.Move;

            // Called on each DragOver event, so scrolling repeats while the pointer stays outside
            // the band.
            AutoVerticalScroll(e.GetPosition(this));

            (DataContext as ObjectManagerViewModel).HighLightClear();

            var ids = new List<int>((DataContext as ObjectManagerViewModel).SelectedNode.Select(x => x.ID));
            // The same State-keyed lookup as in Drop, with the target ID and the selected IDs;
            // false shows the no-drop cursor.
            if (target == null || !ObjectManagerAllowDropDictionary.Instance[target.State](target.ID, ids))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }

            // Only an allowed target is marked selected, which shows where the drop will land.
            if (e.Effects == DragDropEffects.Move)
            {
                target.IsSelected = true;
            }
        }

        #region drag & dropで追加 自動上下スクロール

        /// <summary>
        /// Scrolls by distance from the drag start, not from the panel's edges. With a start of
        /// Y=100, a pointer at 75 scrolls up 3, a pointer at 125 scrolls down 3, and a pointer at
        /// 110 does nothing.
        /// </summary>
        private void AutoVerticalScroll(Point currentPoint)
        {
            var scrollviewer = GetScrollViewer(this.objectmanager_treeview) as ScrollViewer;
            if (currentPoint.Y < _startedPoint.Y - 20)
            {
                scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - 3);
                return;
            }

            if (currentPoint.Y > _startedPoint.Y + 20)
            {
                scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset + 3);
            }

        }

        /// <summary>
        /// Depth-first search through the visual children, checking o itself first; returns the
        /// first ScrollViewer found, or null when there is none.
        /// </summary>
        public static DependencyObject GetScrollViewer(DependencyObject o)
        {
            // スクロールビューが見つからない場合nullを返します
            if (o is System.Windows.Controls.ScrollViewer)
            {
                return o;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(o); i++)
            {
                var child = VisualTreeHelper.GetChild(o, i);

                var result = GetScrollViewer(child);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
            
        }
        #endregion

        /// <summary>
        /// Each call stores one icon callback; when invoked with true it shows the normal image,
        /// and with false the _ignore image.
        /// </summary>
        private void SetButtonAction()
        {
            SetAddLayerAction();
            SetGroupAction();
            SetUnGroupAction();
            SetDeleteAction();
        }

        private void SetAddLayerAction()
        {
            // The bool picks the normal icon when true and the _ignore icon when false; the other
            // three callbacks follow the same pattern.
            ObjectManagerUtility.AddLayerEnableAction = (x) =>
            {
                var path = imagePath;
                if (x)
                {
                    path += @"obj_addlayer.png";
                }
                else
                {
                    path += @"obj_addlayer_ignore.png";
                }
                bt_newlayer.ImageFilePath = ImageUtility.CreateBitmapImage(path);
            };
        }

        private void SetGroupAction()
        {
            ObjectManagerUtility.GroupEnableAction = (x) =>
            {
                var path = imagePath;
                if (x)
                {
                    path += @"obj_group.png";
                }
                else
                {
                    path += @"obj_group_ignore.png";
                }

                bt_group.ImageFilePath = ImageUtility.CreateBitmapImage(path);
            };
        }

        private void SetUnGroupAction()
        {
            ObjectManagerUtility.UnGroupEnableAction = (x) =>
            {
                var path = imagePath;
                if (x)
                {
                    path += @"obj_ungroup.png";
                }
                else
                {
                    path += @"obj_ungroup_ignore.png";
                }

                bt_ungroup.ImageFilePath = ImageUtility.CreateBitmapImage(path);
            };
        }

        private void SetDeleteAction()
        {
            ObjectManagerUtility.DeleteEnableAction = (x) =>
            {
                var path = imagePath;
                if (x)
                {
                    path += @"obj_delete.png";
                }
                else
                {
                    path += @"obj_delete_ignore.png";
                }

                bt_obj_delete.ImageFilePath = ImageUtility.CreateBitmapImage(path);
            };
        }

        /// <summary>
        /// A press on a tree node's lock toggle passes that node to LockNodeUnSelectProc; presses
        /// on elements not bound to a node are ignored.
        /// </summary>
        private void tbt_lock_unlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).DataContext is DesignObjectTreeNode)
            {
                DesignObjectTreeNode node = (e.OriginalSource as FrameworkElement).DataContext as DesignObjectTreeNode;

                (this.DataContext as ObjectManagerViewModel).LockNodeUnSelectProc(node);
            }
        }
    }
}
