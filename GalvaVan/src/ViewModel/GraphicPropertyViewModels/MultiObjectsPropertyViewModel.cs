/*
 * Applies one set of size, rotation and aspect values to all selected shapes at once, treating the
 * selection as a single box. The constructor reads the selection from MasterDesignViewModel and
 * collects the distinct groups its members belong to. It then measures the box, using the group's
 * own box when the selection is exactly one whole group, and records the box's center and size.
 * UpdateProperty moves, scales and rotates each element about that center, then the groups
 * themselves, and re-renders the selection. The base class fields carry the user's new values,
 * while _oldSize and _centerPoint stay fixed from construction, so each update scales relative to
 * the selection as it was then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media; //MATRIX用
using GalvaVan.Utilities;
using GalvaVan.Graphic;

namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
    /// <summary>
    /// 複数オブジェクトを一括で扱うプロパティ変更のためのビューモデル
    /// </summary>
    public class MultiObjectsPropertyViewModel : ObjectPropertyViewModel
    {
        #region フィールド
        /// <summary>
        /// リサイズ前のオブジェクトのサイズ記憶
        /// </summary>
        private Size _oldSize;

        /// <summary>
        /// 大きさ変更、回転のセンター
        /// </summary>
        private Point _centerPoint;

        /// <summary>
        /// オブジェクトのグループリスト
        /// </summary>
        private List<XElement> _groupList;

        /// <summary>
        /// 複数選択中に単一ｸﾞﾙｰﾌﾟか
        /// </summary>
        private bool _singleGroup;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MultiObjectsPropertyViewModel(ToggleButton tbAspect)
        {
            // Each selected element's group is added only once; elements without a group add
            // nothing, so the list can be empty.
            _groupList = new List<XElement>();
            foreach (var item in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                var grp = XElementUtility.GetGroupElement(item);
                if (grp != null && !_groupList.Contains(grp))
                {
                    _groupList.Add(grp);
                }
            }

            // 単一選択中で且つグループ以下の構成員が全選択されている場合に単一グループフラグを建てる
            if (_groupList.Count == 1)
            {
                // The flag is set only when the selection count equals the group's member count,
                // e.g. a group of 3 with all 3 selected; a partial selection keeps per-element
                // handling.
                var tmpList = XElementUtility.GetGroupWrapedElments(_groupList[0]);
                if (MasterDesignViewModel.GetInstance().SelectedDocument.Count == tmpList.Count)
                {
                    _singleGroup = true;
                }
            }

            // グループ単位で基本プロパティを取得
            Rect bound;
            // For one whole group, the group's stored top-left and size are used instead of the
            // union of its members, so scaling and rotation pivot on the group's own frame.
            if (!_singleGroup)
            {
                bound = XElementUtility.CalcuateMultiXBoundary(MasterDesignViewModel.GetInstance().SelectedDocument);
            }
            else
            {
                // 選択されたグループ＝単一グループの場合は、グループ自体のrotateAngleで変形運用
                var size = XElementUtility.GetXElementWidthHeight(_groupList[0]);
                var point = XElementUtility.GetXElementTopLeft(_groupList[0]);
                bound = new Rect(point, size);
            }
            _sizeX = bound.Width;
            _sizeY = bound.Height;
            _oldSize = new Size(_sizeX, _sizeY);
            // This is the center of the box, e.g. a box at (10,20) sized 100×50 gives (60,45);
            // every move and rotation below pivots here.
            _centerPoint = new Point(bound.Left + bound.Width / 2, bound.Top + bound.Height / 2);

            _skew = 0.0;
            // Skew starts at zero, and rotation stays at zero unless the single-group case below
            // reads the group's angle.
            _rotate = 0.0;

            // 選択されたグループ＝単一グループの場合は、グループ自体のrotateAngleで変数設定
            if (_groupList.Count == 1)
            {
                var tmpList = XElementUtility.GetGroupWrapedElments(_groupList[0]);
                if (tmpList.Count == MasterDesignViewModel.GetInstance().SelectedDocument.Count)
                {
                    // The stored group angle is negated for display, so a group at 30 shows -30;
                    // the apply methods use -_rotate when writing angles back.
                    _rotate = XElementUtility.GetXElementRotateAngle(_groupList[0]);
                    _rotate *= -1;
                }
            }

            // 新しいインスタンスでは、アスペクト比固定を選定
            _aspect = true;

            // 固有オブジェクトを含む場合はアスペクト比固定を使用不可能とする
            if (GroupedGraphicUtility.IsExistSpecialyGroup(_groupList))
            {
                // Only the toggle is disabled and _aspect stays true; it was set as a field, so
                // the base Aspect setter did not run and _aspectValue keeps its initial 1.0.
                tbAspect.IsEnabled = false;
            }
        }
        #endregion

        #region プロパティ値のグラフィックへの適用
        /// <summary>
        /// プロパティ値のグラフィックへの適用
        /// </summary>
        public override void UpdateProperty()
        {
            // The first pass handles the selected elements; when the selection is one whole group,
            // group elements are skipped here because the second pass transforms them.
            foreach (var item in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                if (XElementUtility.IsGrouping(item) && _singleGroup)
                {
                    continue;
                }

                // Order matters: the position is scaled about the center first, then the size, and
                // RotateElement reads the already moved top-left and new size to place the
                // element's center.
                SetElementOrigin(item);
                ResizeElement(item);
                RotateElement(item);
            }

            foreach (var item in _groupList)
            {
                // The group's top-left, size and angle are captured before it is transformed,
                // because the member angle reset and SetSizeProperty need the old values.
                var point = XElementUtility.GetXElementTopLeft(item);
                var size = XElementUtility.GetXElementWidthHeight(item);
                var rotate = XElementUtility.GetXElementRotateAngle(item);

                SetElementOrigin(item);
                ResizeElement(item);
                RotateElement(item);

                if (_singleGroup)
                {
                    var wrapedElements = XElementUtility.GetGroupWrapedElments(item);
                    foreach (var xElement in wrapedElements)
                    {
                        double angle = XElementUtility.GetXElementRotateAngle(xElement);
                        // Each member gets -(_rotate + (old group angle - member angle)), e.g.
                        // Rotate -45, group 30 and member 10 give -(-45 + 20) = 25.
                        XElementUtility.SetXElementRotateAngle(xElement, -(_rotate + (rotate - angle)));
                    }
                    GroupedGraphicUtility.SetSizeProperty(point, size, item); //グループ文字の配置位置調整
                }
            }

            if (_groupList.Count > 0)
            {
                // Raised only when groups were touched, so views bound to GroupDocument refresh.
                MasterDesignDataModel.GetInstance().SendPropertyChanged("GroupDocument");
            }

            UpdateTargets();
        }

        /// <summary>
        /// 個別のオブジェクトのサイズ設定
        /// </summary>
        private void ResizeElement(XElement x)
        {
            var size = XElementUtility.GetXElementWidthHeight(x);
            // An unchanged box leaves the element alone, including the curve and text refresh.
            // Otherwise each element scales by the ratio of new to old box, e.g. 20 wide in a
            // 100-wide box set to 150 becomes 30.
            if (this._sizeX == _oldSize.Width && _sizeY == _oldSize.Height)
            {
                return;
            }
            else
            {
                var newSizeX = size.Width * _sizeX / _oldSize.Width;
                var newSizeY = size.Height * _sizeY / _oldSize.Height;
                XElementUtility.SetXElementWidthHeight(x, newSizeX, newSizeY);
                // Curve and text graphics must also have their drawn geometry or character size
                // refitted; the size read before the change is passed as the reference.
                if (XElementUtility.GetXGraphicTypeName(x) == "CurveGraphic")
                {
                    ResizeCurveGraphic(x, size, new Size(newSizeX, newSizeY));
                }
                else if (XElementUtility.GetXGraphicTypeName(x) == "TextGraphic")
                {
                    var oldCharSize = new Size(XElementUtility.XParserDouble(x, "CharWidth"),
                                               XElementUtility.XParserDouble(x, "CharHeight"));
                    ResizeTextGraphic(x, size, oldCharSize, new Size(newSizeX, newSizeY));
                }
                XElementUtility.UpdateGraphic(x);
            }
        }

        /// <summary>
        /// 個別のオブジェクトの中心点変更
        /// </summary>
        private void SetElementOrigin(XElement x)
        {
            // The top-left is moved so that its distance from the center scales with the box: new
            // = center + (old - center) × ratio, applied as an offset. E.g. center X 60, top-left
            // X 10, width 100 to 150: the offset is -75 - (-50) = -25, giving X -15.
            var point = XElementUtility.GetXElementTopLeft(x);
            var offsetPoint = new Point(point.X - _centerPoint.X, point.Y - _centerPoint.Y);
            // A zero old dimension skips scaling, so the subtraction below leaves that axis's
            // offset at zero.
            if (_oldSize.Width != 0)
            {
                offsetPoint.X *= _sizeX / _oldSize.Width;
            }
            if (_oldSize.Height != 0)
            {
                offsetPoint.Y *= _sizeY / _oldSize.Height;
            }
            offsetPoint.X -= point.X - _centerPoint.X;
            offsetPoint.Y -= point.Y - _centerPoint.Y;
            XElementUtility.OffsetXElementTopLeft(x, offsetPoint);
        }

        /// <summary>
        /// 個別のオブジェクトの回転
        /// </summary>
        private void RotateElement(XElement x)
        {
            // PanelPropertyViewModel.RotateAngle変更値は、TorvaTro.DocMngr.TorvaTroXElementSelector.AdornerControlにより、
            // 個別グラフィックオブジェクトXElementに対して回転加算適用方式
            var angle = XElementUtility.XParserDouble(x, "RotateAngle");
            var rotate = _rotate;

            // 単一グループ選択時は、グループの回転値のみが回転処理上加算されている状態
            if (_singleGroup && _groupList.Count == 1)
            {
                // With one whole group, the element's new angle is -_rotate minus its difference
                // from the group angle, and the pivot turn uses the element's own angle plus
                // _rotate.
                double groupAngle = XElementUtility.GetXElementRotateAngle(_groupList[0]);
                
                rotate = angle + _rotate;
                angle = -1 * _rotate - (groupAngle - angle);
            }
            // 個別選択時は、オブジェクト、グループの合成回転値が適用されているので、現時点の回転グループ値を除去
            else
            {
                // Otherwise _rotate is taken off the stored angle, and the element is pivoted by
                // _rotate.
                angle -= _rotate;
            }

            var size = XElementUtility.GetXElementWidthHeight(x);
            var point = XElementUtility.GetXElementTopLeft(x);
            // The element's center is turned by -rotate about the box center, then the top-left is
            // put back at the same offset from that moved center, so the box stays unrotated and
            // only its center moves. E.g. rotate 90, pivot (0,0), top-left (10,0), size 2×2: the
            // center (11,1) goes to (1,-11) and the top-left to (0,-12).
            var nextPoint = ObjectTransform(-rotate, _centerPoint, point);
            var nextPoint2 = ObjectTransform(-rotate, _centerPoint, new Point(point.X + size.Width / 2, point.Y + size.Height / 2));
            nextPoint = ObjectTransform(rotate, nextPoint2, nextPoint);
            XElementUtility.SetXElementTopLeft(x, nextPoint.X, nextPoint.Y);
            XElementUtility.SetXElementRotateAngle(x, angle);
        }

        /// <summary>
        /// 適用先のグループを再描画する
        /// </summary>
        private static void UpdateTargets()
        {
            // Each selected element is loaded into SelectorUtility and its first graphic
            // re-rendered; an element with no graphic ends the loop, so later elements are not
            // re-rendered in that call.
            foreach (var item in MasterDesignViewModel.GetInstance().SelectedDocument)
            {
                SelectorUtility.Instance.StayGraphicItems(item);

                if (SelectorUtility.Instance.GraphicItems.Count < 1)
                {
                    return;
                }

                Graphic.Graphic g;
                g = SelectorUtility.Instance.GraphicItems[0];
                g.GenerateGraphicRender();
            }
        }

        /// <summary>
        /// 入力オブジェクトの回転値計算
        /// </summary>
        /// <param name="rotate">回転角度</param>
        /// <param name="center">回転の中心点</param>
        /// <param name="target">回転対象オブジェクトのTopLeft座標</param>
        /// <returns></returns>
        private Point ObjectTransform(double rotate, Point center, Point target)
        {
            // Matrix.RotateAt takes degrees; with WPF's downward y axis, a positive angle turns
            // clockwise on screen.
            Matrix rotateMatrix;
            rotateMatrix = new Matrix();
            rotateMatrix.RotateAt(rotate, center.X, center.Y);
            return rotateMatrix.Transform(target);
        }

        /// <summary>
        /// オブジェクト同士の境界座標を取得する
        /// オブジェクトの配置は、RotateAngleとは無関係にTopLeft座標からの長方形として判断する。
        /// </summary>
        /// <param name="collection">対象グラフィックオブジェクト</param>
        private Rect CalcuateSimpleXElementBoundary(ObservableCollection<XElement> collection)
        {
            // そのオブジェクト座標群から長方形座標群（x座標群、y座標群）を取得する。
            List<double> llx = new List<double>();
            List<double> lly = new List<double>();
            List<double> hhx = new List<double>();
            List<double> hhy = new List<double>();

            // Rotation is ignored, and each element counts as its unrotated top-left box; an empty
            // collection makes Min throw InvalidOperationException.
            foreach (var x in collection)
            {
                // TopLeft座標からオブジェクトの大きさを取得して長方形座標を求める
                var origin = XElementUtility.GetXElementTopLeft(x); // 座標起点(TopLeft)
                var size = XElementUtility.GetXElementWidthHeight(x); // サイズ値
                var position = new Rect(origin.X, origin.Y, size.Width, size.Height); // 位置（サイズ値 + 座標起点値）

                // リストへ追加
                llx.Add(position.Left);
                lly.Add(position.Top);
                hhx.Add(position.Right);
                hhy.Add(position.Bottom);
            }

            // 最大値座標と最小値座標からRect（Left,Top,Width,Height）を求める
            return new Rect(new Point(llx.Min(), lly.Min()), new Point(hhx.Max(), hhy.Max()));
        }
        #endregion
    }
}
