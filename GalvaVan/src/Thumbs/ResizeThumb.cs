/*
 * Lets the user drag a thumb to resize a designer item whose DataContext is an XElement, writing
 * width, height, top-left and scale back into that element. DragStarted captures the element's
 * geometry, rotation, scale and selection, and records an undo point. Each DragDelta runs
 * ResizeCalc, which feeds the change through ResizeHorizontal and ResizeVertical and, under Shift,
 * adds a proportional correction; DragCompleted hands the result to group or per-type completion
 * code and commits the undo/redo list. The thumb's own HorizontalAlignment and VerticalAlignment
 * decide which edges move, and they are swapped when an edge is dragged across the opposite one,
 * which mirrors the element's scale. When the grid snap style is active, pointer positions are
 * snapped and turned into changes by CalcurateSnapChangeValue. All drag state lives in fields that
 * DragStarted resets, so the other handlers rely on it having run first.
 */
using DataPool;
using GalvaVan.Dictionary;
using GalvaVan.Graphic;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Xml.Linq;

namespace GalvaVan.Thumbs
{
    public class ResizeThumb : Thumb
    {
        /// <summary>
        /// resizeの倍率保存用。HorizontalAlignmentおよびVerticalAlignmentは使用することに注意。
        /// </summary>
        private Point _prevScale = new Point(1.0, 1.0);

        /// <summary>
        /// The item being resized, re-read from this thumb's DataContext by DesignerItemIsNull at
        /// the start of every drag handler; its own DataContext is the XElement that all geometry
        /// is read from and written to.
        /// </summary>
        private ContentControl _designerItem;

        /// <summary>
        /// Stretchによって引き伸ばしが効く前の、コンテンツのサイズ
        /// </summary>
        private Size _orgSize = new Size(0, 0);

        /// <summary>
        /// RenderTransformOrigin of the item at drag start, as a fraction of its size; the position
        /// formulas use it so that changing width or height does not shift the rotated item around
        /// its pivot.
        /// </summary>
        private Point transformOrigin;

        /// <summary>
        /// Item rotation at drag start, converted from degrees to radians for Math.Sin and
        /// Math.Cos.
        /// </summary>
        private double _rotateAngle;

        /// <summary>
        /// Horizontal change summed since drag start or since the last horizontal edge swap, which
        /// zeroes it; ResizeHorizontal adds it to leftOrg or rightOrg to detect the dragged edge
        /// crossing the other one.
        /// </summary>
        public double dDeltX = 0;

        /// <summary>
        /// Vertical counterpart of dDeltX, summed by ResizeVertical and zeroed by
        /// ChangeVerticalAlignment.
        /// </summary>
        public double dDeltY = 0;

        /// <summary>
        /// Sign that turns a horizontal drag change into a width change: 1 for a Left thumb, where
        /// dragging right shrinks the item, and -1 for a Right thumb. SetResizeParam sets it and
        /// leaves it unchanged for other alignments.
        /// </summary>
        private int horizontalTune = 1;

        /// <summary>
        /// Same as horizontalTune for height: 1 for a Top thumb, -1 for a Bottom thumb.
        /// </summary>
        private int verticalTune = 1;

        /// <summary>
        /// Alignment at drag start; restored by DragCompleted and compared by ChangeScaleX to
        /// decide whether the item is currently mirrored.
        /// </summary>
        private HorizontalAlignment saveHorizontalAlignment;

        private VerticalAlignment saveVerticalAlignment;

        /// <summary>
        /// Becomes true within one snapped Shift delta when the dominant axis differs from the
        /// previous delta, forcing the snap change to be measured again; ResizeCalc resets it to
        /// false at the end of each delta and DragStarted resets it to null.
        /// </summary>
        private System.Nullable<bool> verhorRatio = null;

        /// <summary>
        /// Dominant axis of a proportional resize: true when the width ratio is larger, false when
        /// the height ratio is, null when they are equal or no delta has run yet.
        /// </summary>
        private System.Nullable<bool> snapDirection = false;

        /// <summary>
        /// Canvas built from the item at drag start in snap mode; pointer positions are read
        /// relative to it before snapping.
        /// </summary>
        private Canvas _canvas;

        /// <summary>
        /// Scale transform attached to a CurveGraphic's path geometry so the path stretches with
        /// the element; CurveScaleChange updates it.
        /// </summary>
        private ScaleTransform _pathScale;

        /// <summary>
        /// Size of the curve path's bounds at drag start, the denominator of the path scale.
        /// </summary>
        private Rect _baseRect;

        /// <summary>
        /// Element size at drag start; proportional resizing keeps width and height in this
        /// proportion.
        /// </summary>
        private Size _baseSize;

        /// <summary>
        /// True when this delta resizes proportionally: always for a specialty group, otherwise
        /// whatever ThumbUtility.GetShiftResizeFlag reports.
        /// </summary>
        private bool _shiftFlag;

        /// <summary>
        /// Corrections from CalcResizeMargin, applied as a drag change to restore the start
        /// proportion; the key-up handler applies them negated to take the last correction back.
        /// </summary>
        private double _marginX;

        private double _marginY;

        /// <summary>
        /// When true, the next snap change is measured from the pointer position, or from the last
        /// snap point after an edge swap, instead of from the previous snap point.
        /// </summary>
        private bool _isFirstSnap;

        /// <summary>
        /// Last grid point used; getting the same point again makes CalcurateSnapChangeValue return
        /// null so the delta is skipped.
        /// </summary>
        private Point _prevSnapPoint;

        /// <summary>
        /// Pointer position inside the thumb at the first snapped delta, subtracted from canvas
        /// positions before snapping; (0,0) means it has not been captured yet in this drag.
        /// </summary>
        private Point _snapOffset;

        /// <summary>
        /// Element top-left at drag start, passed with _orgSize to GroupedGraphicUtility when a
        /// group resize completes.
        /// </summary>
        private Point _desineredOrign;

        /// <summary>
        /// グループ化したオブジェクトが、
        /// 負荷の後方囲み線フレームである場合にtrueになる。
        /// リサイズ方法が他のオブジェクトと異なるので分岐させるため
        /// </summary>
        private bool _isSpecialtyGroup;

        private Size saveSize = new Size();

        /// <summary>
        /// Half the thumb's size, plus 0.5 on a Left or Top thumb, added to the pointer position
        /// before snapping; e.g. a 7-wide Left thumb gives (7 - 0.5) / 2 + 0.5 = 3.75.
        /// </summary>
        private double thumbMarginW = 0;

        private double thumbMarginH = 0;

        /// <summary>
        /// Part of a drag change that went past the item's shrinkable size when an edge swap
        /// happened; in snap mode ResizeCalc applies it once after the swap so the item grows
        /// beyond the opposite edge by that amount.
        /// </summary>
        private double reSnapMarginW = 0;

        private double reSnapMarginH = 0;

        /// <summary>
        /// 拡大方向にあたる(ハンドル辺が左右なら横拡大、上下なら縦拡大)
        /// ハンドル位置の座標値
        /// </summary>
        private double topOrg
        {
            get;
            set;
        }

        /// <summary>
        /// Like topOrg, these come from the element's top-left and size at drag start, and an edge
        /// swap zeroes them together with the delta sum, so later crossings are judged from the
        /// swap point.
        /// </summary>
        private double leftOrg
        {
            get;
            set;
        }

        private double rightOrg
        {
            get;
            set;
        }

        private double bottomOrg
        {
            get;
            set;
        }

        /// <summary>
        /// Set after a snapped delta that ran with Shift on; the next delta without Shift uses it
        /// to measure the snap change once more from the previous position.
        /// </summary>
        private bool shiftDownFlag = false;

        private bool gridSnap = false;

        /// <summary>
        /// Set by an edge swap in snap mode so the next first-snap measurement starts from
        /// _prevSnapPoint rather than the pointer.
        /// </summary>
        private bool reverseFlag = false;

        /// <summary>
        /// Set by an edge swap in snap mode; ResizeCalc then applies reSnapMarginW/H once and
        /// clears it.
        /// </summary>
        private bool reverseChange = false;
        
        /// <summary>
        /// Only wires the three drag events; all resize work happens in those handlers.
        /// </summary>
        public ResizeThumb()
        {
            this.DragStarted += new DragStartedEventHandler(ResizeThumb_DragStarted);
            this.DragDelta += new DragDeltaEventHandler(ResizeThumb_DragDelta);
            this.DragCompleted += new DragCompletedEventHandler(ResizeThumb_DragCompleted);
        }
        /// <summary>
        /// While Shift is held, switches to listening for key-up and applies the proportional
        /// correction at once, so pressing Shift mid-drag snaps the shape to the start proportion.
        /// Delegates made from the same method and target compare equal, so -= removes the earlier
        /// subscription.
        /// </summary>
        private void designerItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyInputUtility.IsShiftDown())
            {

                _designerItem.KeyDown -= new KeyEventHandler(designerItem_KeyDown);
                _designerItem.KeyUp += new KeyEventHandler(designerItem_KeyUp);

                SetShiftResize(true);

                CurveScaleChange();
            }
            return;
        }
        /// <summary>
        /// Takes back the last Shift correction by applying the stored margins negated, then
        /// listens for key-down again; the margins are not recalculated here, so the result depends
        /// on what CalcResizeMargin last produced.
        /// </summary>
        private void designerItem_KeyUp(object sender, KeyEventArgs e)
        {

            _designerItem.KeyUp -= new KeyEventHandler(designerItem_KeyUp);
            _designerItem.KeyDown += new KeyEventHandler(designerItem_KeyDown);

             SetShiftResize(false);

            CurveScaleChange();
            return;
        }
        private void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            if (DesignerItemIsNull())
            {
                e.Handled = true;
                return;
            }

            ThumbUtility.InitializedSelectedDocument();

            _isSpecialtyGroup = false;

            XElement _xElement = _designerItem.DataContext as XElement;
            XName xName = _xElement.Name as XName;

            // A group selects its wrapped children instead of itself; it becomes a specialty group
            // when any child's rotate angle differs from the group's, and such a group is always
            // resized proportionally.
            if (xName.LocalName != "Group")
            {
                MasterDesignViewModel.GetInstance().AddSelectedDocument(_xElement);
            }
            else                                    //GroupGraphicの時
            {
                /**S_Tooltipで包囲線を太線に設定して、拡大縮小をした時、対象オブジェクトが移動するのを修正**/
                double _orgRotateAngle = XElementUtility.GetXElementRotateAngle(_designerItem.DataContext as XElement);

                foreach (XElement item in XElementUtility.GetGroupWrapedElments(_xElement))
                {
                    MasterDesignViewModel.GetInstance().SelectedDocument.Add(item);

                    double _newRotateAngle = XElementUtility.GetXElementRotateAngle(item);
                    if (_newRotateAngle != _orgRotateAngle)
                    {
                        _isSpecialtyGroup = true;
                    }
                }
            }

            transformOrigin = _designerItem.RenderTransformOrigin;

            RotateTransform _rotateTransform = TransformUtility.GetRotateTransform(_designerItem);
            // Degrees to radians; e.g. 90 becomes π/2.
            _rotateAngle = _rotateTransform.Angle * System.Math.PI / 180.0;

            // Scale at drag start; ChangeScaleX and ChangeScaleY negate it when an edge is dragged
            // across the opposite one.
            _prevScale = XElementUtility.GetXElementScaleXY(_xElement);
            dDeltX = dDeltY = 0;

            // Edge coordinates come from the element's attributes, not the control's layout; e.g.
            // top-left (10, 20) with size 100×50 gives rightOrg 110 and bottomOrg 70.
            Size _xElementWidthHeight = XElementUtility.GetXElementWidthHeight(_xElement);
            topOrg = XElementUtility.GetXElementTopLeft(_xElement).Y;
            leftOrg = XElementUtility.GetXElementTopLeft(_xElement).X;
            rightOrg = leftOrg + _xElementWidthHeight.Width;
            bottomOrg = topOrg + _xElementWidthHeight.Height;

            // Saved so DragCompleted can put the thumb back on its edge after any swaps during the
            // drag.
            this.saveHorizontalAlignment = this.HorizontalAlignment;
            this.saveVerticalAlignment = this.VerticalAlignment;

            _orgSize = _xElementWidthHeight;
            _baseSize = XElementUtility.GetXElementWidthHeight(_xElement);
            // Proportional resizing starts with no remembered dominant axis.
            verhorRatio = null;
            snapDirection = null;

            // A curve's path geometry gets a fresh 1:1 scale anchored at the origin;
            // CurveScaleChange later sets it to element size over these bounds.
            CurveGraphic _curveGraphic = _designerItem as CurveGraphic;
            if (_curveGraphic != null)
            {
                _baseRect = new Rect(_curveGraphic.targetPath.Data.Bounds.Size);
                _pathScale = new ScaleTransform()
                {
                    ScaleX = 1.0,
                    ScaleY = 1.0
                };
                _pathScale.CenterX = _pathScale.CenterY = 0.0;
                _curveGraphic.targetPath.Data.Transform = _pathScale;
            }

            // Records the undo point before any attribute is changed; DragCompleted later calls
            // TransitionUndoRedoList.
            MasterDesignDataModel.GetInstance().SetPreviousDocument();

            MasterDesignViewModel.GetInstance().SelectContextBar(_xElement);

            // The character size attributes are stored as a memento only when both exist.
            XAttribute _charWidthAttr = _xElement.Attribute("CharWidth");
            XAttribute _charHeightAttr = _xElement.Attribute("CharHeight");
            if (_charWidthAttr != null && _charHeightAttr != null)
            {
                ConcreteResizeDeltaDictionary.MementoElements = new XElement("root", _charWidthAttr, _charHeightAttr);
            }

            // Snap state is reset only if the snap style is active at drag start, while ResizeCalc
            // checks the style again on every delta.
            if (CurrentPositionUtility.Instance.Style.GetType() == SnapStyle.Instance.GetType())
            {
                _canvas = ThumbUtility.MakeCanvas(_designerItem);
                _prevSnapPoint = new Point(0, 0);
                _snapOffset = new Point(0, 0);
                _isFirstSnap = true;
            }

            if (SelectorUtility.Instance.IsVectorGraphic(_designerItem))
            {
                (_designerItem as Graphic.Graphic).GenerateGraphicRender();
            }

            _desineredOrign = new Point(leftOrg, topOrg);

        }

        /// <summary>
        /// Applies this delta's resize and, for anything but a group, calls the handler registered
        /// under the item's type name with the start size; groups are finished only at completion.
        /// </summary>
        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {

            if (DesignerItemIsNull())
            {
                e.Handled = true;
                return;
            }

            ResizeCalc(e);            

            if ((_designerItem.DataContext as XElement).Name.LocalName != "Group")
            {
                ConcreteResizeDeltaDictionary.Instance[_designerItem.GetType().Name].Invoke(_designerItem.DataContext as XElement, _orgSize, _designerItem as Graphic.Graphic);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Puts the thumb back on its edge, drops the key handlers, finishes the size through group
        /// or per-type code, re-renders vector and group graphics, and moves the recorded state
        /// into the undo/redo list.
        /// </summary>
        private void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (DesignerItemIsNull())
            {
                e.Handled = true;
                return;
            }
            this.HorizontalAlignment = saveHorizontalAlignment;
            this.VerticalAlignment = saveVerticalAlignment;

            _designerItem.KeyDown -= new KeyEventHandler(designerItem_KeyDown);
            _designerItem.KeyUp -= new KeyEventHandler(designerItem_KeyUp);

            if ((_designerItem.DataContext as XElement).Name.LocalName == "Group")
            {
                GroupedGraphicUtility.SetSizeProperty(_desineredOrign, _orgSize, _designerItem.DataContext as XElement);
            }
            else
            {
                ConcreteResizeCompletDictionary.Instance[_designerItem.GetType().Name].Invoke(_designerItem.DataContext as XElement, _orgSize, _designerItem as Graphic.Graphic);
            }

            if (SelectorUtility.Instance.IsVectorGraphic(_designerItem) ||
                (_designerItem is GroupGraphic))
            {
                (_designerItem as Graphic.Graphic).GenerateGraphicRender();
            }

            MasterDesignDataModel.GetInstance().TransitionUndoRedoList();
        }

        /// <summary>
        /// オブジェクトをリサイズします。
        /// </summary>
        /// <param name="e"></param>
        private void ResizeCalc(DragDeltaEventArgs e)
        {
            _shiftFlag = false;

            if (_isSpecialtyGroup)
            {
                _shiftFlag = true;
            }
            else
            {
                _shiftFlag = ThumbUtility.GetShiftResizeFlag(this);
            }

            // In snap mode the pointer position is snapped to the grid and turned into a change,
            // instead of using the raw drag change.
            gridSnap = (CurrentPositionUtility.Instance.Style.GetType() == SnapStyle.Instance.GetType());
            if (gridSnap)
            {
                // The grab offset inside the thumb is captured on the first snapped delta, since
                // DragStarted resets it to (0,0).
                if (_snapOffset.X == 0 && _snapOffset.Y == 0)
                {
                    _snapOffset = Mouse.GetPosition(this);
                }
                Point _currentPosition = Mouse.GetPosition(_canvas);

                thumbMarginW = (this.ActualWidth - 0.5) / 2;
                thumbMarginH = (this.ActualHeight - 0.5) / 2;
                if (this.HorizontalAlignment == HorizontalAlignment.Left)
                {
                    thumbMarginW += 0.5;
                }
                if (this.VerticalAlignment == VerticalAlignment.Top)
                {
                    thumbMarginH += 0.5;
                }

                Point _currentPositionWithOutMargin = new Point(_currentPosition.X - _snapOffset.X + thumbMarginW, _currentPosition.Y - _snapOffset.Y + thumbMarginH);
                Point _snapPosition = CurrentPositionUtility.Instance.Style.GetPosition(_currentPositionWithOutMargin, DataPool.DataPool.Instance.Preference.GridSpacing);
                // Null means the pointer is still at the same grid point, so this delta changes
                // nothing.
                DragDeltaEventArgs e2 = CalcurateSnapChangeValue(_currentPositionWithOutMargin, _snapPosition, e);

                if (e2 == null)
                {
                    return;
                }
                // Before resizing, a delta that would make a dimension exactly zero is dropped;
                // e.g. a Left thumb (tune 1) on a 10-wide item with change 10 gives -10 + 10 = 0
                // and |10| < 20, so the method returns.
                Size _xElementWidthHeight = XElementUtility.GetXElementWidthHeight(_designerItem.DataContext as XElement);
                //オブジェクトそのものが小さくて、マウス移動で0になるときは無視
                if (
                    (-1.0) * horizontalTune * e2.HorizontalChange + _xElementWidthHeight.Width == 0
                    && Math.Abs(e2.HorizontalChange) < _xElementWidthHeight.Width * 2
                    )
                {
                    return;
                }
                if (
                    (-1.0) * verticalTune * e2.VerticalChange + _xElementWidthHeight.Height == 0
                    && Math.Abs(e2.VerticalChange) < _xElementWidthHeight.Height * 2
                    )
                {
                    return;
                }

                //シフト用変数宣言
                double _currentWidthRatio;
                double _currentHeightRatio;
                DragDeltaEventArgs e3;
                //スナップ用変数宣言
                Point _currentPositionWithOutMarginForSnap;
                Point _snapPositionForSnap;
                DragDeltaEventArgs e4;

                // Proportional snapping: the ratios use the raw drag change, and only the dominant
                // axis takes the snapped value while the other keeps the raw change, because the
                // Shift correction afterwards derives it from the dominant side. E.g. base 100×50
                // now 150×60 gives 1.5 > 1.2, so width is snapped.
                if (_shiftFlag)
                {
                    SetResizeParam();
                    _currentWidthRatio = (_xElementWidthHeight.Width + e.HorizontalChange * horizontalTune * -1) / _baseSize.Width;
                    _currentHeightRatio = (_xElementWidthHeight.Height + e.VerticalChange * verticalTune * -1) / _baseSize.Height;
                    if (_currentWidthRatio > _currentHeightRatio)
                    {
                        e3 = new DragDeltaEventArgs(e2.HorizontalChange, e.VerticalChange);
                        // A switch of dominant axis since the previous delta marks verhorRatio so
                        // the snap change is measured again below.
                        if (snapDirection == false && snapDirection != null)
                        {
                            verhorRatio = true;
                        }
                        snapDirection = true;
                    }
                    else if (_currentWidthRatio < _currentHeightRatio)
                    {
                        e3 = new DragDeltaEventArgs(e.HorizontalChange, e2.VerticalChange);
                        if (snapDirection == true && snapDirection != null)
                        {
                            verhorRatio = true;
                        }
                        snapDirection = false;
                    }
                    else
                    {
                        e3 = e2;
                        snapDirection = null;
                    }
                    if (verhorRatio == true && verhorRatio != null)
                    {
                        // Taking the raw change out of the position and forcing a first snap
                        // measures the step from where the pointer was, instead of from a grid
                        // point chosen for the other axis.
                        _currentPositionWithOutMarginForSnap = _currentPositionWithOutMargin;
                        _isFirstSnap = true;
                        _currentPositionWithOutMarginForSnap.X -= e.HorizontalChange;
                        _currentPositionWithOutMarginForSnap.Y -= e.VerticalChange;
                        
                        e3 = CalcurateSnapChangeValue(_currentPositionWithOutMarginForSnap, _snapPosition, e);
                    }
                    e2 = e3;

                    saveSize.Height = _xElementWidthHeight.Height;
                    saveSize.Width = _xElementWidthHeight.Width;
                }
                //スナップ＋オブジェクトピッタリでシフト
                else if (!_shiftFlag && shiftDownFlag)
                {
                    // Shift was released since the last delta: the snap change is measured once
                    // more from the previous position so the free resize starts from a
                    // grid-consistent step.
                    _currentPositionWithOutMarginForSnap = _currentPositionWithOutMargin;
                    shiftDownFlag = false;
                    _isFirstSnap = true;
                    _currentPositionWithOutMarginForSnap.X -= e.HorizontalChange;
                    _currentPositionWithOutMarginForSnap.Y -= e.VerticalChange;
                    e4 = CalcurateSnapChangeValue(_currentPositionWithOutMarginForSnap, _snapPosition, e);
                    if (e4 == null)
                    {
                        return;
                    }
                    e2 = e4;
                }

                ResizeHorizontal(e2);
                ResizeVertical(e2);

                _xElementWidthHeight = XElementUtility.GetXElementWidthHeight(_designerItem.DataContext as XElement);

                // After an edge swap in snap mode, the leftover drag beyond the opposite edge is
                // applied once on the new side; e.g. a Bottom thumb on a 30-high item with
                // MinHeight 0 dragged up 40 leaves -10, which grows it 10 upward.
                if (reverseChange)
                {
                    DragDeltaEventArgs eNew = new DragDeltaEventArgs(reSnapMarginW, reSnapMarginH);
                    ResizeHorizontal(eNew);
                    ResizeVertical(eNew);
                    reSnapMarginW = 0;
                    reSnapMarginH = 0;
                    reverseChange = false;
                }
                _prevSnapPoint = _snapPosition;

            }
            else
            {
                // Without snapping, the raw drag change is used as is.
                ResizeHorizontal(e);
                ResizeVertical(e);
            }
            // Shift is read again after resizing so the proportional correction follows the key
            // state now, not at the start of the delta.
            if (_isSpecialtyGroup)
            {
                _shiftFlag = true;
            }
            else
            {
                _shiftFlag = ThumbUtility.GetShiftResizeFlag(this);
            }

            if (_shiftFlag)
            {
                SetShiftResize(true);
                if (gridSnap)//スナップ時にshiftで使うフラグ
                {
                    shiftDownFlag = true;
                }
            }

            // The axis-switch marker only lasts for one delta.
            verhorRatio = false;
            CurveScaleChange();
        }


        /// <summary>
        /// Shiftキー押下状態/開放状態によって、リサイズします。
        /// </summary>
        /// <param name="shiftFlag"></param>
        private void SetShiftResize(bool shiftFlag)
        {
            // With Shift, margins are computed from the current size and applied; without it, the
            // stored margins are applied negated, reversing the last correction.
            if (shiftFlag)
            {
                SetResizeParam();
                CalcResizeMargin();
            }

            DragDeltaEventArgs _dragEvent = null;
            if (shiftFlag)
            {
                _dragEvent = new DragDeltaEventArgs(_marginX, _marginY);
            }
            else
            {
                _dragEvent = new DragDeltaEventArgs((-1.0) * _marginX, (-1.0) * _marginY);
            }
            ResizeHorizontal(_dragEvent);
            ResizeVertical(_dragEvent);
        }

        /// <summary>
        /// Moves the top or bottom edge chosen by the thumb's VerticalAlignment; Center or Stretch
        /// thumbs change nothing. Here _width is the height removed, capped at ActualHeight -
        /// MinHeight so the item cannot shrink below MinHeight, while a negative value grows it
        /// without limit. The new top-left makes up for rotation about transformOrigin and for
        /// skew.
        /// </summary>
        private void ResizeVertical(DragDeltaEventArgs e)
        {
            // resize calculation for Top/Bottom boundary

            Point _xElementTopLeft = XElementUtility.GetXElementTopLeft(_designerItem.DataContext as XElement);

            double _newLeft = 0.0;
            double _newTop = 0.0;
            double _newHeight = 0.0;

            double _height = 0.0;
            double _width = 0.0;

            double _skewOffsetX = 0.0;
            double _skewOffsetY = 0.0;

            double _transformOriginY = _designerItem.RenderTransformOrigin.Y;
            double _skewAngleDeg = XElementUtility.XParserDouble(_designerItem.DataContext as XElement, "SkewAngle");
            double _skewAngle = _skewAngleDeg * Math.PI / 180;

            // The running sum, not just this change, decides whether the edges have crossed.
            dDeltY += e.VerticalChange;
            // Bottom thumb: a negative span means the bottom edge went above the top, so the thumb
            // moves to Top and the Y scale flips. E.g. unrotated and unskewed, dragging down 10
            // gives _width = -10, top-left unchanged and height 10 larger.
            if (this.VerticalAlignment == VerticalAlignment.Bottom)
            {
                _height = bottomOrg + dDeltY - topOrg;
                if (_height < 0.0)
                {
                    ChangeVerticalAlignment();
                    ChangeScaleY();
                    reSnapMarginH = (-1.0) * (-e.VerticalChange - (_designerItem.ActualHeight - _designerItem.MinHeight));
                }
                _width = Math.Min(-e.VerticalChange, _designerItem.ActualHeight - _designerItem.MinHeight);
                _newLeft = _xElementTopLeft.X -
                    _width * transformOrigin.Y * Math.Sin(-_rotateAngle);
                _newTop = _xElementTopLeft.Y +
                    transformOrigin.Y * _width * (1 - Math.Cos(-_rotateAngle));

                _skewOffsetX -= _width * _transformOriginY * Math.Tan(_skewAngle) * -(Math.Cos(_rotateAngle));
                _skewOffsetY -= _width * _transformOriginY * Math.Tan(_skewAngle) * -(Math.Sin(_rotateAngle));
            }
            else if (this.VerticalAlignment == VerticalAlignment.Top)
            {
                // Top thumb: the top edge moves by _width along the rotated axis; e.g. unrotated,
                // height 50 with MinHeight 45 and a change of 10 is capped to 5, so the top moves
                // down 5 and height becomes 45.
                _height = topOrg + dDeltY - bottomOrg;
                if (_height > 0.0)
                {
                    ChangeVerticalAlignment();
                    ChangeScaleY();
                    reSnapMarginH = (e.VerticalChange) - (_designerItem.ActualHeight - _designerItem.MinHeight);
                }
                _width = Math.Min(e.VerticalChange, _designerItem.ActualHeight - _designerItem.MinHeight);
                _newLeft = _xElementTopLeft.X +
                    _width * Math.Sin(-_rotateAngle) -
                    transformOrigin.Y * _width * Math.Sin(-_rotateAngle);
                _newTop = _xElementTopLeft.Y +
                    _width * Math.Cos(-_rotateAngle) +
                    transformOrigin.Y * _width * (1 - Math.Cos(-_rotateAngle));
                _skewOffsetX -= (_newTop - _xElementTopLeft.Y) * _transformOriginY * Math.Tan(_skewAngle) * (Math.Cos(_rotateAngle));
                _skewOffsetY -= (_newTop - _xElementTopLeft.Y) * _transformOriginY * Math.Tan(_skewAngle) * (Math.Sin(_rotateAngle));
                _skewOffsetX -= (_newTop - _xElementTopLeft.Y - _width) * _transformOriginY * Math.Tan(_skewAngle) * -(Math.Cos(_rotateAngle));
                _skewOffsetY -= (_newTop - _xElementTopLeft.Y - _width) * _transformOriginY * Math.Tan(_skewAngle) * -(Math.Sin(_rotateAngle));
            }
            else
            {
                return;
            }

            // Height is taken from the control's Height, and the element's height and top-left are
            // written back together.
            _newHeight = _designerItem.Height - _width;
            XElementUtility.SetXElementHeight(_designerItem.DataContext as XElement, _newHeight);
            XElementUtility.SetXElementTopLeft(_designerItem.DataContext as XElement, _newLeft - _skewOffsetX, _newTop - _skewOffsetY);
        }

        /// <summary>
        /// Horizontal counterpart of ResizeVertical without skew terms: _height is the width
        /// removed, capped at ActualWidth - MinWidth, and a negative value grows the item.
        /// </summary>
        private void ResizeHorizontal(DragDeltaEventArgs e)
        {

            // resize calculation for Left/Right boundary
            Point _xElementTopLeft = XElementUtility.GetXElementTopLeft(_designerItem.DataContext as XElement);


            double _newLeft = 0.0;
            double _newTop = 0.0;
            double _newWidth = 0.0;

            double _height = 0.0;
            double _width = 0.0;

            dDeltX += e.HorizontalChange;
            // Left thumb: a positive span means the left edge passed the right one. E.g.
            // unrotated, a change of 8 moves the left edge right by 8 and narrows the item by 8
            // when it is at least 8 wider than MinWidth.
            if (this.HorizontalAlignment == HorizontalAlignment.Left)
            {
                _width = leftOrg + dDeltX - rightOrg;
                if (_width > 0.0)
                {
                    ChangeHorizontalAlignment();
                    ChangeScaleX();
                    reSnapMarginW = (e.HorizontalChange) - (_designerItem.ActualWidth - _designerItem.MinWidth);

                }
                _height = Math.Min(e.HorizontalChange, _designerItem.ActualWidth - _designerItem.MinWidth);
                _newLeft = _xElementTopLeft.X +
                    _height * Math.Cos(_rotateAngle) +
                    transformOrigin.X * _height * (1 - Math.Cos(_rotateAngle));
                _newTop = _xElementTopLeft.Y +
                    _height * Math.Sin(_rotateAngle) -
                    transformOrigin.X * _height * Math.Sin(_rotateAngle);


            }
            else if (this.HorizontalAlignment == HorizontalAlignment.Right)
            {
                // Right thumb: a negative span means the right edge passed the left one;
                // unrotated, the top-left stays put and only the width changes.
                _width = rightOrg + dDeltX - leftOrg;
                if (_width < 0.0)
                {
                    ChangeHorizontalAlignment();
                    ChangeScaleX();
                    reSnapMarginW = (-1.0) * (-e.HorizontalChange - (_designerItem.ActualWidth - _designerItem.MinWidth));
                }
                _height = Math.Min(-e.HorizontalChange, _designerItem.ActualWidth - _designerItem.MinWidth);
                _newLeft = _xElementTopLeft.X +
                    _height * transformOrigin.X * (1 - Math.Cos(_rotateAngle));
                _newTop = _xElementTopLeft.Y -
                    transformOrigin.X * _height * Math.Sin(_rotateAngle);

            }
            else
            {
                return;
            }
            _newWidth = _designerItem.Width - _height;
            XElementUtility.SetXElementWidth(_designerItem.DataContext as XElement, _newWidth);
            XElementUtility.SetXElementTopLeft(_designerItem.DataContext as XElement, _newLeft, _newTop);
        }

        /// <summary>
        /// Stretches the curve path to the element's size; e.g. path bounds 40×20 with element
        /// 80×20 give ScaleX 2 and ScaleY 1. Other graphics are left alone.
        /// </summary>
        private void CurveScaleChange()
        {
            if (_designerItem is CurveGraphic)
            {
                XElement _element = _designerItem.DataContext as XElement;
                _pathScale.ScaleY = XElementUtility.GetXElementWidthHeight(_element).Height / _baseRect.Height;
                _pathScale.ScaleX = XElementUtility.GetXElementWidthHeight(_element).Width / _baseRect.Width;
            }
        }

        /// <summary>
        /// リサイズパラメータを設定します。
        /// </summary>
        private void SetResizeParam()
        {
            // Center or Stretch alignments leave the signs from the previous call in place.
            if (this.HorizontalAlignment == HorizontalAlignment.Left &&
                this.VerticalAlignment == VerticalAlignment.Top)
            {
                horizontalTune = 1;
                verticalTune = 1;
            }
            else if (this.HorizontalAlignment == HorizontalAlignment.Right &&
                this.VerticalAlignment == VerticalAlignment.Top)
            {
                horizontalTune = -1;
                verticalTune = 1;
            }
            else if (this.HorizontalAlignment == HorizontalAlignment.Right &&
                this.VerticalAlignment == VerticalAlignment.Bottom)
            {
                horizontalTune = -1;
                verticalTune = -1;
            }
            else if (this.HorizontalAlignment == HorizontalAlignment.Left &&
                this.VerticalAlignment == VerticalAlignment.Bottom)
            {
                horizontalTune = 1;
                verticalTune = -1;
            }

        }

        /// <summary>
        /// Computes the change that brings the non-dominant side back to the start proportion.
        /// Outside snap mode the larger ratio is dominant; in snap mode snapDirection from
        /// ResizeCalc is used. E.g. base 100×50 now 200×60: width ratio 2 dominates, target height
        /// is 100, so _marginY = verticalTune × (60 - 100), -40 for a Top thumb, which
        /// ResizeVertical turns into 40 more height.
        /// </summary>
        private void CalcResizeMargin()
        {
            XElement _element = _designerItem.DataContext as XElement;
            Size _currentWidthHeight = XElementUtility.GetXElementWidthHeight(_element);
            double _currentWidth = _currentWidthHeight.Width;
            double _currentWidthRatio = _currentWidth / _baseSize.Width;

            double _currentHeight = _currentWidthHeight.Height;
            double _currentHeightRatio = _currentHeight / _baseSize.Height;

            System.Nullable<bool> _snapDirection = snapDirection;
            if (!gridSnap)
            {
                if (_currentWidthRatio > _currentHeightRatio)
                {
                    _snapDirection = true;
                }
                else if (_currentWidthRatio < _currentHeightRatio)
                {
                    _snapDirection = false;
                }
                else
                {
                    _snapDirection = null;
                }
            }

            // When either ratio is negative the margins keep their previous values.
            if (_currentHeightRatio >= 0 && _currentWidthRatio >= 0)
            {
                if (_snapDirection == true && _snapDirection != null)
                {
                    //shiftを利用したスナップの場合、どちらのスナップを優先するか
                    double _drawingCanvasHeightRatio = _baseSize.Height * _currentWidthRatio;
                    _marginY = verticalTune * (_currentWidthHeight.Height - _drawingCanvasHeightRatio);
                    _marginX = 0;
                }
                else if (_snapDirection == false && _snapDirection != null)
                {
                    double _drawingCanvasWidthRatio = _baseSize.Width * _currentHeightRatio;
                    _marginX = horizontalTune * (_currentWidthHeight.Width - _drawingCanvasWidthRatio);
                    _marginY = 0;
                }
                else
                {
                    _marginX = 0;
                    _marginY = 0;
                }
            }
        }

        /// <summary>
        /// Turns a new grid point into a drag change for ResizeHorizontal and ResizeVertical. Both
        /// points go through the same two AffinTransform calls, with the negated rotate and then
        /// skew angle about the element centre, so the difference follows the element's axes.
        /// SetResizeParam is also refreshed here.
        /// </summary>
        private DragDeltaEventArgs CalcurateSnapChangeValue(Point current, Point snap, DragDeltaEventArgs e)
        {
            if (_prevSnapPoint.X == snap.X && _prevSnapPoint.Y == snap.Y)
            {
                return null;
            }

            XElement element = _designerItem.DataContext as XElement;
            Point point = XElementUtility.GetXElementTopLeft(element);
            Size size = XElementUtility.GetXElementWidthHeight(element);

            Point centerPoint = new Point(point.X + size.Width / 2, point.Y + size.Height / 2);

            double rotateAngle = XElementUtility.XParserDouble(element, "RotateAngle");
            double skewAngle = XElementUtility.XParserDouble(element, "SkewAngle");

            Point snapAffin = TransformUtility.AffinTransform(1, 1, -rotateAngle, 0, 0, centerPoint, snap);
            snapAffin = TransformUtility.AffinTransform(1, 1, 0, -skewAngle, 0, centerPoint, snapAffin);

            SetResizeParam();

            // First measurement after drag start, an axis switch or an edge swap: taken from the
            // pointer position, or after a swap from the last snap point; later calls chain from
            // one snap point to the next.
            if (_isFirstSnap)
            {
                Point affin;
                Point currentForSnap;
                if (reverseFlag)
                {
                    currentForSnap = _prevSnapPoint;
                    reverseFlag = false;
                }
                else
                {
                    currentForSnap = current;
                }
                affin = TransformUtility.AffinTransform(1, 1, -rotateAngle, 0, 0, centerPoint, currentForSnap);
                affin = TransformUtility.AffinTransform(1, 1, 0, -skewAngle, 0, centerPoint, affin);
                _isFirstSnap = false;
                return new DragDeltaEventArgs(snapAffin.X - affin.X, snapAffin.Y - affin.Y);
            }
            else
            {
                Point prevSnapAffin;

                prevSnapAffin = TransformUtility.AffinTransform(1, 1, -rotateAngle, 0, 0, centerPoint, _prevSnapPoint);
                prevSnapAffin = TransformUtility.AffinTransform(1, 1, 0, -skewAngle, 0, centerPoint, prevSnapAffin);

                return new DragDeltaEventArgs(snapAffin.X - prevSnapAffin.X, snapAffin.Y - prevSnapAffin.Y);
            }
        }

        /// <summary>
        /// Sets scale X from the drag-start value, negated while the thumb sits on the opposite
        /// side from where it started, so a second swap restores the original sign.
        /// </summary>
        private void ChangeScaleX()
        {
            double _prevScaleX = _prevScale.X;
            if (this.HorizontalAlignment != saveHorizontalAlignment)
            {
                _prevScaleX *= -1;
            }
            XElementUtility.SetXElementScaleX(_designerItem.DataContext as XElement, _prevScaleX);
        }

        /// <summary>
        /// Vertical counterpart of ChangeScaleX.
        /// </summary>
        private void ChangeScaleY()
        {
            double _prevScaleY = _prevScale.Y;
            if (this.VerticalAlignment != saveVerticalAlignment)
            {
                _prevScaleY *= -1;
            }
            XElementUtility.SetXElementScaleY(_designerItem.DataContext as XElement, _prevScaleY);
        }

        /// <summary>
        /// Moves the thumb to the other edge and zeroes the edge origins and delta sum, so the next
        /// swap comes when the net movement since this one changes sign. In snap mode it also arms
        /// the new first-snap measurement and the leftover reapplication.
        /// </summary>
        private void ChangeVerticalAlignment()
        {
            if (this.VerticalAlignment == VerticalAlignment.Top)
            {
                this.VerticalAlignment = VerticalAlignment.Bottom;
            }
            else
            {
                this.VerticalAlignment = VerticalAlignment.Top;
            }
            dDeltY = topOrg = bottomOrg = 0;

            if (CurrentPositionUtility.Instance.Style.GetType() == SnapStyle.Instance.GetType())
            {
                _isFirstSnap = true;
                reverseFlag = true;
                reverseChange = true;
            }
        }

        /// <summary>
        /// Horizontal counterpart of ChangeVerticalAlignment.
        /// </summary>
        private void ChangeHorizontalAlignment()
        {
            if (this.HorizontalAlignment == HorizontalAlignment.Left)
            {
                this.HorizontalAlignment = HorizontalAlignment.Right;
            }
            else
            {
                this.HorizontalAlignment = HorizontalAlignment.Left;
            }
            dDeltX = rightOrg = leftOrg = 0;

            if (CurrentPositionUtility.Instance.Style.GetType() == SnapStyle.Instance.GetType())
            {
                _isFirstSnap = true;
                reverseFlag = true;
                reverseChange = true;
            }
        }

        /// <summary>
        /// Refreshes _designerItem from DataContext on each call, so every handler works on the
        /// current item.
        /// </summary>
        private bool DesignerItemIsNull()
        {
            _designerItem = this.DataContext as ContentControl;
            if (_designerItem == null)
            {
                return true;
            }
            return false;
        }
    }
}
