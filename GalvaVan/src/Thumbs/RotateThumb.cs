/*
 * Rotates the item whose thumb is dragged, writing the angle into its XElement. DragStarted
 * selects the element, or every member of a group, finds the canvas and the item's centre, and
 * records the mouse vector from that centre, the starting angle and an undo snapshot. Each
 * DragDelta measures the signed angle from that start vector to the current mouse vector, snaps it
 * to 45-degree steps while Shift is held, and sets start angle plus that delta. DragCompleted
 * folds the final angle into about -360..0, passes the group's rotation delta to its members,
 * closes the undo step and re-renders vector graphics. All state lives in fields set by
 * DragStarted.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Thumbs
{
    /// <summary>
    /// デフォルトの回転調整を取得
    /// 雛形: 画像、用紙Thumb
    /// 
    /// 回転を変更した時のThumb
    /// </summary>
    public class RotateThumb : System.Windows.Controls.Primitives.Thumb
    {
        /// <summary>
        /// Step in degrees for Shift-snapped rotation.
        /// </summary>
        private static double _regulationAngle = 45;
        private ContentControl _designerItem;
        // 行列変換する前の角度
        private double _initialAngle;
        /// <summary>
        /// Mouse position relative to the centre at drag start; every delta angle is measured from
        /// it.
        /// </summary>
        private Vector _startVector;
        /// <summary>
        /// Item centre in canvas coordinates, the pivot for all mouse vectors.
        /// </summary>
        private Point _centerPoint;
        private Canvas _canvas;
        // 前の回転角
        private double _prevAngle;
        // 今の回転角
        private double _rotateAngle;
        /// <summary>
        /// Drag direction guess, set by SetIsClockWorks, that decides how a negative or positive
        /// angle is wrapped before snapping.
        /// </summary>
        private bool _isCW;
        /// <summary>
        /// False until the first DragDelta of a drag has set the direction.
        /// </summary>
        private bool _isConnect;
        
        public RotateThumb()
        {
            DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(RotateThumb_DragDelta);
            DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(RotateThumb_DragStarted);
            DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(RotateThumb_DragCompleted);
        }

        /// <summary>
        /// ドラッグ開始呼び出し
        /// ツールバー用各データを初期化
        /// 選択されたオブジェクトのデータを格納
        /// キャンバスの表示変化なし
        /// </summary>
        /// <param name="sender">RotateThumbを持つContentControl</param>
        /// <param name="e">DragStartedEventArgsを流用</param>
        private void RotateThumb_DragStarted(object sender,DragStartedEventArgs e)
        {
            // The thumb's DataContext must be the designer ContentControl; otherwise the drag does
            // nothing, and the other handlers see the null field and return.
            _designerItem = this.DataContext as ContentControl;
            if(_designerItem == null)
            {
                return;
            }

            ThumbUtility.InitializedSelectedDocument();

            var element = _designerItem.DataContext as XElement;
            // Thumbの対象のアイテムがグループの場合は、最上位から階層にアクセスを行う
            if(element.Name.LocalName != "Group")
            {
                MasterDesignViewModel.GetInstance().AddSelectedDocument(element);
            }
            else
            {
                // For a group, each wrapped member is added to the selection rather than the group
                // element.
                foreach(XElement masterObject in XElementUtility.GetGroupWrapedElments(element))
                {
                    MasterDesignViewModel.GetInstance().AddSelectedDocument(masterObject);
                }
            }

            _canvas = ThumbUtility.MakeCanvas(_designerItem);
            if(_canvas == null)
            {
                return;
            }

            _centerPoint = ThumbUtility.MakeCenterPoint(_designerItem, _canvas);

            Point startPoint = Mouse.GetPosition(_canvas);
            _startVector = Point.Subtract(startPoint, _centerPoint);
            _initialAngle = XElementUtility.GetXElementRotateAngle(element);
            // A press without a move turns a group's members by nothing (DragCompleted).
            _rotateAngle = _initialAngle;
            // With 0 as the previous angle, the first SetIsClockWorks call reads a positive delta
            // as clockwise and anything else as counter-clockwise.
            _prevAngle = 0;
            _isCW = true;
            _isConnect = false;

            // This snapshot is what TransitionUndoRedoList in DragCompleted turns into one undo
            // step.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();
            MasterDesignViewModel.GetInstance().SelectContextBar(element);
        }

        /// <summary>
        /// ドラッグ中にトリガーを起こす。
        /// 回転制御。ShiftKey押下で側が入力される度に45度で回転させるのと同じになる。
        /// </summary>
        /// <param name="sender">RotateThumbを持つコンテンツコントロール</param>
        /// <param name="e">変化量</param>
        private void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if(_designerItem == null || _canvas == null)
            {
                return;
            }

            Point currentPoint = Mouse.GetPosition(_canvas);
            Vector deltaVector = Point.Subtract(currentPoint, _centerPoint);

            // Vector.AngleBetween gives the signed angle in degrees between the vectors, within
            // -180..180.
            double angle = Vector.AngleBetween(_startVector, deltaVector);

            if (!_isConnect)
            {
                SetIsClockWorks(angle);
                _isConnect = true;
            }

            double rotateAngle;

            // Snapping example: with _isCW true and angle -30, convertAngle is 330 and 330/45
            // truncates to 7, giving 315; with _isCW false and angle 30, convertAngle is -330,
            // giving -7 and -315.
            if (KeyInputUtility.IsShiftDown())
            {
                double convertAngle = angle;
                if (_isCW && angle < 0)
                {
                    convertAngle += 360;
                }
                else if (!_isCW && angle > 0)
                {
                    convertAngle -= 360;
                }
                // Both values are cast to int before dividing, so the quotient truncates toward
                // zero.
                int quo = (int)convertAngle / (int)_regulationAngle;
                rotateAngle = _regulationAngle * quo;
            }
            else
            {
                // Without Shift the delta is rounded to whole degrees; Math.Round uses banker's
                // rounding, so 2.5 becomes 2.
                rotateAngle = System.Math.Round(angle, 0);
            }

            // The delta is relative to the drag start, so the start angle is added back; start -90
            // plus snapped 45 stores -45.
            rotateAngle += _initialAngle;

            var element = _designerItem.DataContext as XElement;
            XElementUtility.SetXElementRotateAngle(element, rotateAngle);

            _designerItem.InvalidateMeasure();

            // Direction is re-evaluated on every move by comparing with the previous move's angle.
            SetIsClockWorks(angle);

            _prevAngle = angle;
            // _rotateAngle keeps the unnormalized result so DragCompleted can compute the net
            // rotation for group members.
            _rotateAngle = rotateAngle;
        }

        /// <summary>
        /// ドラッグ終了時に呼び出し
        /// MainDesignDataModelにドラッグ終了時のデータのストア状態を依頼
        /// ベクター画像のみRedrawingを走らせる
        /// </summary>
        /// <param name="sender">RotateThumbのイベントトリガー</param>
        /// <param name="e"></param>
        private void RotateThumb_DragCompleted(object sender,DragCompletedEventArgs e)
        {
            if(_designerItem == null)
            {
                return;
            }

            var element = _designerItem.DataContext as XElement;
            // The stored angle is shifted by one turn at most: 30 becomes -330, and -400 becomes
            // -40.
            var xAngle = XElementUtility.GetXElementRotateAngle(element);
            if (xAngle > 0)
            {
                xAngle -= 360;
                XElementUtility.SetXElementRotateAngle(element, xAngle);
            }
            else if(xAngle < -360)
            {
                xAngle += 360;
                XElementUtility.SetXElementRotateAngle(element, xAngle);
            }

            if ((_designerItem.DataContext as XElement).Name.LocalName == "Group")
            {
                // Members get the net dragged rotation, taken before normalization; a press with
                // no move passes 0.
                GroupedGraphicUtility.SetRorateProperty(_rotateAngle - _initialAngle, element);
            }

            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();

            // Vector graphics are re-rendered once at the end of a rotate drag, not on each move.
            if (SelectorUtility.Instance.IsVectorGraphic(_designerItem))
            {
                (_designerItem as Graphic.Graphic).GenerateGraphicRender();
            }
        }

        /// <summary>
        /// Dragの挙動を追跡して、isCWをセットする
        /// ドラッグの初動は方向性が弱く、移動しすぎると方向性が消えるのでギャップで区間分けしてセットしている
        /// </summary>
        /// <param name="angle">Drag対象の回転角</param>
        private void SetIsClockWorks(double angle)
        {
            // Equal angles count as counter-clockwise.
            if(_prevAngle < angle)
            {
                _isCW = true;
            }
            else
            {
                _isCW = false;
            }
        }
    }
}
