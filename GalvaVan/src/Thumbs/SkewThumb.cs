/*
 * Changes the skew angle of the item whose thumb is dragged, following the mouse around the item's
 * centre. DragStarted selects the item's element, climbs the visual tree to the enclosing Canvas,
 * computes the centre from the item's size and RenderTransformOrigin, and records the start mouse
 * vector, the starting skew and an undo snapshot. Each DragDelta turns the angle swept since the
 * start into a new skew, snapped to 15 degrees while Shift is held and clamped to -75..75, writes
 * it and re-renders vector graphics. DragCompleted only closes the undo step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Thumbs
{
    public class SkewThumb : System.Windows.Controls.Primitives.Thumb
    {
        /// <summary>
        /// Skew limits in degrees; every stored value stays inside them.
        /// </summary>
        private static double _minSlantAngle = -75;
        private static double _maxSlantAngle = 75;
        /// <summary>
        /// Step in degrees for Shift-snapped skew.
        /// </summary>
        private static double _regulationAngle = 15;

        private ContentControl _designerItem;
        /// <summary>
        /// Skew angle read from the XElement at drag start; each delta is added to it.
        /// </summary>
        private double _initAngle;
        private Vector _startVector;
        private Point _centerPoint;
        private Canvas _canvas;

        public SkewThumb()
        {
            DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(SkewThumb_DragDelta);
            DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(SkewThumb_DragStarted);
            DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(SkewThumb_DragCompleted);
        }

        /// <summary>
        /// ドラッグ開始呼び出し
        /// ツールバー用各データを初期化
        /// 選択されたオブジェクトのデータを格納
        /// 
        /// 雛形: RotateThumb_DragStarted()
        /// </summary>
        /// <param name="sender">RotateThumbを持つContentControl</param>
        /// <param name="e">DragStartedEventArgsを流用</param>
        private void SkewThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            _designerItem = this.DataContext as ContentControl;
            if (_designerItem == null)
            {
                return;
            }

            // 初期化処理
            ThumbUtility.InitializedSelectedDocument();
            // Only the item's own element is selected, even when it is a group.
            MasterDesignViewModel.GetInstance().AddSelectedDocument(_designerItem.DataContext as XElement);

            // Canvasを探索
            DependencyObject parent = VisualTreeHelper.GetParent(_designerItem);
            // Walks up parents until a Canvas is found, so the canvas need not be the direct
            // parent.
            while (!(parent is Canvas))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            _canvas = parent as Canvas;
            if (_canvas == null)
            {
                return;
            }

            // Centre in canvas coordinates: a 200x100 item with origin (0.5, 0.5) gives local
            // point (100, 50) before translation.
            _centerPoint = _designerItem.TranslatePoint(
            new Point(_designerItem.Width * _designerItem.RenderTransformOrigin.X,
                      _designerItem.Height * _designerItem.RenderTransformOrigin.Y), _canvas);
            Point startPoint = Mouse.GetPosition(_canvas);
            _startVector = Point.Subtract(startPoint, _centerPoint);

            var element = _designerItem.DataContext as XElement;
            _initAngle = XElementUtility.GetXElementSkewAngle(element);

            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            MasterDesignViewModel.GetInstance().SelectContextBar(element);
        }

        /// <summary>
        /// 傾斜角度を変更する
        /// SHIFT_KEYを押すと、15度を最小単位とする
        /// ドラッグの変化数がDragDeltaEventhandlerで通知される。
        /// 
        /// 雛形: RotateThumb_DragDelta()
        /// </summary>
        /// <param name="sender">SkewThumb</param>
        /// <param name="e">ドラッグの変化量を通知</param>
        private void SkewThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (_designerItem == null || _canvas == null)
            {
                return;
            }

            Point currentPoint = Mouse.GetPosition(_canvas);
            // The angle derived from this vector is negated, so the skew moves opposite to the
            // sign of the rotation swept by the mouse.
            Vector deltaVector = Point.Subtract(currentPoint, _centerPoint);

            // アイテムの傾斜角度を計算
            // ThumbのDrag開始時点からの角度(変化分)
            double angle = -1 * Vector.AngleBetween(_startVector, deltaVector);

            // Thumb Drag開始時点のアイテムの傾斜角度を加える
            angle += _initAngle;

            // 傾斜角度入力の補正
            if (KeyInputUtility.IsShiftDown())
            {
                // Snapping truncates toward zero: 37 gives 37/15 = 2, so 30, and -37 gives -30.
                int quo = (int)angle / (int)_regulationAngle;
                angle = _regulationAngle * quo;
            }
            // Clamping runs after snapping: 80 snaps to 75 and stays, -90 becomes -75.
            if (angle < _minSlantAngle)
            {
                angle = _minSlantAngle;
            }
            else if (angle > _maxSlantAngle)
            {
                angle = _maxSlantAngle;
            }

            // Thumbをドラッグしたアイテムの傾斜角度を更新
            var element = _designerItem.DataContext as XElement;
            XElementUtility.SetXElementSkewAngle(element, angle);

            // アイテムのレイアウトのサイズを更新(状態ストアの影響で再描画されない不具合を防ぐ)
            _designerItem.InvalidateMeasure();

            // Vector graphics are redrawn on every move so the skew is visible while dragging.
            if(SelectorUtility.Instance.IsVectorGraphic(_designerItem))
            {
                (_designerItem as Graphic.Graphic).GenerateGraphicRender();
            }
        }

        /// <summary>
        /// ドラッグ終了時呼び出し
        /// MainDesignDataModelにドラッグ終了時データのストア状態を依頼
        /// 
        /// 雛形: RotateThumb_DragCompleted
        /// </summary>
        /// <param name="sender">SkewThumbのイベントトリガー</param>
        /// <param name="e">DragCompletedEventArgsを流用</param>
        private void SkewThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Turns the snapshot taken by SetPreviousDocument in DragStarted into one undo step.
            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }
    }
}
