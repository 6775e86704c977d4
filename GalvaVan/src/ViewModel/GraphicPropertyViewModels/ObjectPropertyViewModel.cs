/*
 * Base for property panels that edit a graphic's size, rotation, skew and corner radii, converting
 * between millimetres and inches for display and keeping width and height in a fixed ratio on
 * request. Derived classes fill the protected fields from the current selection and implement
 * UpdateProperty to write them back to the XElements. The resize helpers for curves and text each
 * load the XElement's graphic through SelectorUtility, change it, and clear the selector's items
 * again. SetProperty writes an attribute only when it exists and differs.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using GalvaVan.Utilities;
using GalvaVan.Graphic;

namespace GalvaVan.ViewModel.GraphicPropertyViewModels
{
    /// <summary>
    /// オブジェクトのプロパティ変更のための基底ビューモデル
    /// </summary>
    public abstract class ObjectPropertyViewModel : TorvaTroDataModel
    {
        #region フィールド
        /// <summary>
        /// インチ単位入力か
        /// </summary>
        protected bool _isInch;

        /// <summary>
        /// アスペクト比固定か
        /// </summary>
        protected bool _aspect;

        /// <summary>
        /// Sizes and corner radii are stored in millimetres. The properties read and write them in
        /// the unit shown, converting inches in both directions.
        /// </summary>
        protected double _sizeX;
        protected double _sizeY;
        protected double _rotate;
        protected double _skew;
        protected double _cornerX;
        protected double _cornerY;

        /// <summary>
        /// 固定するアスペクト比（幅／高さ）
        /// </summary>
        protected double _aspectValue = 1.0;

        /// <summary>
        /// インチからミリへの換算値
        /// </summary>
        private static double inchNum = 25.4;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected ObjectPropertyViewModel() { }
        #endregion

        #region プロパティ値のグラフィックへの適用
        /// <summary>
        /// プロパティ値のグラフィックへの適用
        /// </summary>
        public abstract void UpdateProperty();
        #endregion

        #region プロパティ
        public bool IsInchUnit
        {
            get
            {
                return _isInch;
            }
            set
            {
                // Only the displayed unit changes: the stored millimetre values are untouched, and
                // all four size properties are re-raised so bindings read them in the new unit.
                _isInch = value;
                SendPropertyChanged("SizeX", "SizeY", "CornerRadiusX", "CornerRadiusY");
            }
        }

        public bool Aspect
        {
            get
            {
                return _aspect;
            }
            set
            {
                _aspect = value;
                if (_aspect)
                {
                    // The ratio is captured from the current sizes when the lock is turned on,
                    // e.g. 100×50 gives 2.0. Double division means a zero height yields an
                    // infinite or NaN ratio rather than an exception. Turning the lock off keeps
                    // the old ratio.
                    _aspectValue = _sizeX / _sizeY;
                }
            }
        }

        public double SizeX
        {
            get
            {
                return _isInch ? _sizeX / inchNum : _sizeX;
            }
            set
            {
                var size = value;
                // An inch entry is stored in millimetres, e.g. 2 becomes 50.8; with the aspect
                // lock on and ratio 2.0, the height becomes 25.4 and is announced too.
                if (_isInch)
                {
                    size *= inchNum;
                }
                _sizeX = size;
                SendPropertyChanged("SizeX");
                if (_aspect)
                {
                    _sizeY = _sizeX / _aspectValue;
                    SendPropertyChanged("SizeY");
                }
            }
        }

        public double SizeY
        {
            get
            {
                return _isInch ? _sizeY / inchNum : _sizeY;
            }
            set
            {
                var size = value;
                if (_isInch)
                {
                    size *= inchNum;
                }
                _sizeY = size;
                SendPropertyChanged("SizeY");
                if (_aspect)
                {
                    // The width follows the height by the same ratio, e.g. height 30 with ratio
                    // 2.0 gives width 60.
                    _sizeX = _sizeY * _aspectValue;
                    SendPropertyChanged("SizeX");
                }
            }
        }

        public double Rotate
        {
            get
            {
                return _rotate;
            }
            set
            {
                _rotate = value;
                SendPropertyChanged("Rotate");
            }
        }

        public double Skew
        {
            get
            {
                return _skew;
            }
            set
            {
                _skew = value;
                SendPropertyChanged("Skew");
            }
        }

        public double CornerRadiusX
        {
            get
            {
                return _isInch ? _cornerX / inchNum : _cornerX;
            }
            set
            {
                var corner = value;
                if (_isInch)
                {
                    corner *= inchNum;
                }
                _cornerX = corner;
                SendPropertyChanged("CornerRadiusX");
            }
        }

        public double CornerRadiusY
        {
            get
            {
                return _isInch ? _cornerY / inchNum : _cornerY;
            }
            set
            {
                var corner = value;
                if (_isInch)
                {
                    corner *= inchNum;
                }
                _cornerY = corner;
                SendPropertyChanged("CornerRadiusY");
            }
        }
        #endregion

        #region グラフィック操作
        /// <summary>
        /// 属性が存在し値が異なる場合のみ属性値を設定する
        /// </summary>
        protected void SetProperty(XElement x, string name, object value)
        {
            // A missing attribute is never created, so elements without it are left unchanged.
            if (x.Attribute(name) == null)
            {
                return;
            }
            // The comparison is on strings, so a value whose ToString text differs from the stored
            // text (e.g. 1 against 1.0) is written even when the numbers are equal.
            if (x.Attribute(name).Value == value.ToString())
            {
                return;
            }
            XElementUtility.SetAttribute(x.Attribute(name), value);
        }

        /// <summary>
        /// 曲線グラフィックのサイズ変更
        /// </summary>
        protected void ResizeCurveGraphic(XElement xml, Size oldSize, Size newSize)
        {
            // StayGraphicItems loads the graphic for this XElement into GraphicItems; if none is
            // found, the resize is skipped.
            SelectorUtility.Instance.StayGraphicItems(xml);
            if (SelectorUtility.Instance.GraphicItems.Count < 1)
            {
                return;
            }

            var curve = SelectorUtility.Instance.GraphicItems[0] as CurveGraphic;
            // The scale factors are new over old size, e.g. 30/20 = 1.5. The transform is put on
            // the path data, and the rendered XElement and bounds are then rebuilt from it.
            var scale = new ScaleTransform()
            {
                CenterX = 0.5,
                CenterY = 0.5,
                ScaleX = newSize.Width / oldSize.Width,
                ScaleY = newSize.Height / oldSize.Height
            };
            curve.targetPath.Data.Transform = scale;
            curve.CreateRenderedXElement();
            curve.SetGeometryBounds(false);
            // Clearing afterwards leaves SelectorUtility empty for the next caller.
            SelectorUtility.Instance.ClearGraphicItems();
        }

        /// <summary>
        /// 文字グラフィックのサイズ変更
        /// </summary>
        protected void ResizeTextGraphic(XElement x, Size y, Size mementoChar, Size mementoGraphic)
        {
            // MultiObjectsPropertyViewModel passes the old element size as y, the old character
            // size as mementoChar and the new element size as mementoGraphic.
            var fitCurveState = XElementUtility.XParserInt(x, "FitCurveState");
            if (fitCurveState != DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE)
            {
                SelectorUtility.Instance.StayGraphicItems(x);
                if (SelectorUtility.Instance.GraphicItems.Count < 1)
                {
                    return;
                }

                TextGraphicUtility.ResizeFitCurve(x, y);
                var text = SelectorUtility.Instance.GraphicItems[0] as TextGraphic;
                // Flipping the flag guarantees a changed value, which prompts the path figure to
                // be rebuilt; the adorner is then redrawn.
                text.target.InvalidatePathFigure = !text.target.InvalidatePathFigure;
                text.adorner.InvalidateVisual();
                SelectorUtility.Instance.ClearGraphicItems();
                return;
            }

            // Text not fitted to a curve is resized from the stored character and graphic sizes,
            // without loading its graphic.
            TextGraphicUtility.ResizeFitNone(x, y, mementoChar, mementoGraphic);
        }

        /// <summary>
        /// グラフィックを再描画する
        /// </summary>
        protected void UpdateGraphic(XElement xml)
        {
            // Re-renders the first graphic found for the element and clears the selector again;
            // nothing happens when none is found.
            SelectorUtility.Instance.StayGraphicItems(xml);
            if (SelectorUtility.Instance.GraphicItems.Count < 1)
            {
                return;
            }
            SelectorUtility.Instance.GraphicItems[0].GenerateGraphicRender();
            SelectorUtility.Instance.ClearGraphicItems();
        }
        #endregion
    }
}
