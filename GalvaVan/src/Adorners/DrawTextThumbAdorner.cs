using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Converter;
using GalvaVan.Dictionary;
using GalvaVan.PrimitiveControls;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

namespace GalvaVan.Adorners
{
    /// <summary>
    /// 文字ツール中、図形の上に当たり判定用のパスを重ねる装飾
    /// Each shape of the design gets an ExtendPath along its outline (a text along its glyphs).
    /// Hovering one hands the shape's curve to the text command, so a click lays the new text on
    /// that curve, or opens that text for editing.
    /// </summary>
    public class DrawTextThumbAdorner : Adorner
    {
        /// <summary>
        /// 当たり判定の線の太さ
        /// </summary>
        private const double HIT_THICKNESS = 2.0;

        private VisualCollection _visualChildren;

        private Canvas _canvas;

        /// <summary>
        /// プロパティIDごとの当たり判定パス
        /// </summary>
        private Dictionary<int, ExtendPath> _paths = new Dictionary<int, ExtendPath>();

        /// <summary>
        /// 用紙の左上（装飾の座標での位置）。図形の位置はここからの距離
        /// </summary>
        public Point Origin { get; set; }

        public DrawTextThumbAdorner(UIElement adornedElement) : base(adornedElement)
        {
            _visualChildren = new VisualCollection(this);
            _canvas = new Canvas();
            _visualChildren.Add(_canvas);
        }

        /// <summary>
        /// 全図形の当たり判定パスを作り直す
        /// Shapes with no curve converter are left without a path, and so is a text that has no
        /// characters yet.
        /// </summary>
        public void CreateVisulaChildren()
        {
            foreach (var path in _paths.Values)
                _canvas.Children.Remove(path);
            _paths.Clear();

            foreach (var element in MasterDesignDataModel.GetInstance().ShapesDocument)
            {
                var typeName = element.GetXGraphicTypeName();
                if (!ConvertToCurveDictionary.Instance.ContainsKey(typeName))
                    continue;
                if ("TextGraphic" == typeName && "" == element.GetAttribute("Text"))
                    continue;
                var curve = ConvertToCurveDictionary.Instance[typeName](element, false);
                var figures = PathFigureConverter.CreatePathFigures(new Collection<XElement>(curve.Elements("Curves").ToList()));
                if (null == figures || 0 == figures.Count)
                    continue;
                var geometry = new PathGeometry(figures);
                // The curve's own scale, skew and rotation, as it is drawn.
                geometry.Transform = TransformUtility.CreateRenderGeomTransGroup(curve);
                DispathTextGraphic(element.XParserInt("PropertyId"), curve.GetXElementTopLeft(), geometry);
            }
        }

        /// <summary>
        /// 一つの図形の当たり判定パスを置き換える
        /// The geometry is in the shape's own coordinates and is placed at its top-left; a null
        /// geometry only removes the old path.
        /// </summary>
        public void DispathTextGraphic(int id, Point topLeft, PathGeometry pathGeometry)
        {
            ExtendPath path;
            if (_paths.TryGetValue(id, out path))
            {
                // A path removed under the pointer gets no MouseLeave, so the thumb's hit testing
                // that it turned off is turned back on here.
                if (path.IsMouseOver)
                    AdornedElement.IsHitTestVisible = true;
                _canvas.Children.Remove(path);
                _paths.Remove(id);
            }
            if (null == pathGeometry)
                return;

            var element = MasterDesignDataModel.GetInstance().ShapesDocument.FirstOrDefault(x => x.XParserInt("PropertyId") == id);
            var typeName = null == element ? "" : element.GetXGraphicTypeName();
            path = new ExtendPath(AdornedElement, id, typeName);
            path.hittestpath.Data = pathGeometry;
            path.hittestpath.Stroke = Brushes.Transparent;
            path.hittestpath.StrokeThickness = HIT_THICKNESS;
            // A text is hit anywhere on its glyphs; other shapes only along their outline.
            if ("TextGraphic" == typeName)
                path.hittestpath.Fill = Brushes.Transparent;
            Canvas.SetLeft(path, Origin.X + topLeft.X);
            Canvas.SetTop(path, Origin.Y + topLeft.Y);
            _canvas.Children.Add(path);
            _paths.Add(id, path);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _canvas.Measure(constraint);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _canvas.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }
    }
}
