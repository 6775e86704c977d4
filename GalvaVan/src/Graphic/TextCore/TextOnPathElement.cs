using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Converter;
using GalvaVan.Dictionary;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;

namespace GalvaVan.Graphic.TextCore
{
    /// <summary>
    /// パスに沿って文字列を描画する要素
    /// It draws the text graphic held in its DataContext (a TextGraphic XElement). The text, size,
    /// alignment and fit state are its own properties, kept in step with the element's
    /// attributes; the rest (spacing, scale, weight, per-character fonts, the curve) is read from
    /// the element when drawing. Any change inside the element redraws it.
    /// </summary>
    public class TextOnPathElement : FrameworkElement
    {
        #region 依存関係プロパティ
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty SelectionStartProperty = DependencyProperty.Register("SelectionStart", typeof(int), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata(0));
        public static readonly DependencyProperty SelectionLengthProperty = DependencyProperty.Register("SelectionLength", typeof(int), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata(0));
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata(SystemFonts.MessageFontFamily, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register("FontStyle", typeof(FontStyle), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata(FontStyles.Normal, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FontPointProperty = DependencyProperty.Register("FontPoint", typeof(double), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata(TextOnPathCommon.DEFAULT_FONTPOINT, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty LineAlimentProperty = DependencyProperty.Register("LineAliment", typeof(int), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata(LineAlimentHolder.LeftID, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FitCurveStateProperty = DependencyProperty.Register("FitCurveState", typeof(int), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty InvalidatePathFigureProperty = DependencyProperty.Register("InvalidatePathFigure", typeof(bool), typeof(TextOnPathElement),
            new FrameworkPropertyMetadata(false, OnInvalidatePathFigureChanged));
        #endregion

        /// <summary>
        /// 編集装飾の表示切替（TextGraphic が設定する）
        /// </summary>
        public Action<bool> act;

        /// <summary>
        /// 描画した一文字ずつの書式付きテキスト
        /// </summary>
        public List<TextOnPathFormattedText> formattedChars = new List<TextOnPathFormattedText>();

        /// <summary>
        /// 文字ごとの配置変換。最後の一つは末尾（最後の文字の後ろ）の位置
        /// </summary>
        public TransformCollection transformCollection = new TransformCollection();

        /// <summary>
        /// The text's own dash table of the edge line types
        /// </summary>
        private static readonly LineTypeConverterTextGraphic LineTypes = new LineTypeConverterTextGraphic();

        /// <summary>
        /// 変更を監視しているデータ
        /// </summary>
        private XElement _element;

        /// <summary>
        /// カーブのデータが変わり、作り直しが必要
        /// </summary>
        private bool _isCurveChanged = false;

        public TextOnPathElement()
        {
            DataContextChanged += TextOnPathElement_DataContextChanged;
            Loaded += TextOnPathElement_Loaded;
            Unloaded += TextOnPathElement_Unloaded;
        }

        #region アクセサ
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public int SelectionStart
        {
            get { return (int)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }

        public int SelectionLength
        {
            get { return (int)GetValue(SelectionLengthProperty); }
            set { SetValue(SelectionLengthProperty, value); }
        }

        public FontFamily FontFamily
        {
            get { return (FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public FontStyle FontStyle
        {
            get { return (FontStyle)GetValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }

        public double FontPoint
        {
            get { return (double)GetValue(FontPointProperty); }
            set { SetValue(FontPointProperty, value); }
        }

        public int LineAliment
        {
            get { return (int)GetValue(LineAlimentProperty); }
            set { SetValue(LineAlimentProperty, value); }
        }

        public int FitCurveState
        {
            get { return (int)GetValue(FitCurveStateProperty); }
            set { SetValue(FitCurveStateProperty, value); }
        }

        /// <summary>
        /// Toggling it rebuilds the curve from the element's anchor points and redraws.
        /// </summary>
        public bool InvalidatePathFigure
        {
            get { return (bool)GetValue(InvalidatePathFigureProperty); }
            set { SetValue(InvalidatePathFigureProperty, value); }
        }

        /// <summary>
        /// 文字を沿わせるカーブ（データの最初の Curves から作る）
        /// </summary>
        public CurveGraphic CurveGraphic { get; private set; }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// 文字列の大きさ
        /// Text on a curve takes the curve's bounds. Plain text takes the widest row and the rows'
        /// height, scaled by the character width and height.
        /// </summary>
        public Size MeasureTextSize()
        {
            var element = DataContext as XElement;
            double scaleWidth = 0d, scaleHeight = 0d;
            if (null == BuildRenderGeometry(element, ref scaleWidth, ref scaleHeight))
                return XElementUtility.GetXElementWidthHeight(element);
            if (0 != FitCurveState)
                return new Size(scaleWidth, scaleHeight);
            return new Size(scaleWidth * element.XParserDouble("CharWidth"), scaleHeight * element.XParserDouble("CharHeight"));
        }

        /// <summary>
        /// カーブ沿いの状態に合わせた基本カーブを作る
        /// With no fit the text gets a straight line as long as its widest row; with a fit it gets
        /// the preset arc. The element's anchor points are replaced, then the curve is rebuilt.
        /// </summary>
        public void CreateDefaultCurve()
        {
            var element = DataContext as XElement;
            if (null == element)
                return;
            var chars = new List<TextOnPathFormattedText>();
            var rows = new List<TextOnPathCommon.Row_Info>();
            GraphicTextTool.CreaateFormattedText(element, Text, FontPoint, element.XParserDouble("Whitespace"), ref chars, ref rows);
            double textlength = rows.Select(x => x.length).Max();
            if (0 == element.XParserInt("FitCurveState"))
                FitCurveHolder.CreateLine(element, textlength);
            else
                FitCurveHolder.CreateCurve(element, textlength);
            BuildCurveGraphic(element);
            InvalidateVisual();
        }

        /// <summary>
        /// 文字位置の変換。位置が文字数を超えるときは末尾の変換
        /// </summary>
        public Transform GetTransform(int index)
        {
            return transformCollection[Math.Max(0, Math.Min(index, transformCollection.Count - 1))];
        }

        /// <summary>
        /// 文字位置の書式付きテキスト。位置が文字数を超えるときは最後の文字
        /// </summary>
        public FormattedText GetFormattedText(int index)
        {
            return formattedChars[Math.Max(0, Math.Min(index, formattedChars.Count - 1))];
        }
        #endregion

        #region 描画
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var element = DataContext as XElement;
            double scaleWidth = 0d, scaleHeight = 0d;
            var geometry = BuildRenderGeometry(element, ref scaleWidth, ref scaleHeight);
            if (null == geometry)
                return;

            // With no fill the glyphs are still painted transparent, so they stay hit-testable.
            Brush fill = null;
            if (null != element.Element("SolidFillColors") && null != element.Element("Gradations"))
                fill = VariousBrushesDictionary.Instance.GetFillBrush(element.GetXElementFillType(), element.Element("SolidFillColors"), element.Element("Gradations"));
            Pen pen = null;
            var edgeColor = element.GetXElementEdgeColor();
            if (element.GetXElementIsEdge() && null != edgeColor)
            {
                // The edge width is in points; 1 pt is 25.4 / 72 mm.
                pen = new Pen(new SolidColorBrush(edgeColor.Color), element.GetXElementEdgeWidth() * 25.4 / 72.0);
                // The dashes of the edge line type come from the text's own table, in pen widths.
                pen.DashStyle = new DashStyle((DoubleCollection)LineTypes.Convert(element.GetAttribute(XElementUtility.LineType), typeof(DoubleCollection), null, null), 0);
            }
            drawingContext.DrawGeometry(fill ?? Brushes.Transparent, pen, geometry);
        }

        /// <summary>
        /// 文字列の形状を作り、文字ごとの書式と変換を更新する
        /// </summary>
        private PathGeometry BuildRenderGeometry(XElement element, ref double scaleWidth, ref double scaleHeight)
        {
            if (null != element && _isCurveChanged)
                BuildCurveGraphic(element);
            if (null == element || null == CurveGraphic)
                return null;
            var path = CurveGraphic.targetPath.Data as PathGeometry;
            if (null == path || 0 == path.Figures.Count)
                return null;

            var chars = new List<TextOnPathFormattedText>();
            var rows = new List<TextOnPathCommon.Row_Info>();
            var text = Text ?? "";
            GraphicTextTool.CreaateFormattedText(element, text, FontPoint, element.XParserDouble("Whitespace"), ref chars, ref rows);
            var transforms = new TransformCollection();
            PathGeometry geometry = null;
            if (0 < chars.Count)
            {
                geometry = GraphicTextTool.CreateRenderGeometry(path, chars, GraphicTextTool.CreateTypeface(element, ' ', 0),
                                new Size(element.XParserDouble("CharWidth"), element.XParserDouble("CharHeight")),
                                ref transforms, element.XParserDouble("Linespace"), FontPoint,
                                TextOnPathBase.GetPathFigureLength(path.Figures.First()), element.XParserDouble("TextWeight"),
                                element.GetXElementScaleXY(), element.GetXElementWidthHeight(), LineAliment, rows,
                                element.XParserBool("IsOverlap"), FitCurveState, element.XParserInt("VerticalAligment"),
                                ref scaleWidth, ref scaleHeight);
            }
            else
            {
                // An empty text still gets the caret position: the top of a line whose baseline
                // sits at the start of the path (as the characters are placed).
                var start = path.Figures.First().StartPoint;
                var defaultText = new TextOnPathFormattedText("ABCabcgH", new System.Globalization.CultureInfo(DataPool.DataPool.Instance.Preference.Language),
                                                              FlowDirection.LeftToRight, GraphicTextTool.CreateTypeface(element, ' ', 0), FontPoint, Brushes.Transparent, 1d);
                var top = (0 == FitCurveState ? start.Y * (FontPoint / TextOnPathCommon.DEFAULT_FONTPOINT) : start.Y) - defaultText.Baseline;
                transforms.Add(new TranslateTransform(start.X, top));
            }
            // Characters without transforms (a path of no length) cannot be placed, so none are
            // kept; the two lists stay in step for caret and selection lookups.
            formattedChars = 0 < transforms.Count ? chars : new List<TextOnPathFormattedText>();
            transformCollection = transforms;
            return geometry;
        }
        #endregion

        #region データとの同期
        private void TextOnPathElement_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Attach(e.NewValue as XElement);
            var element = e.NewValue as XElement;
            if (null == element)
                return;
            SynchronizeAll(element);
            BuildCurveGraphic(element);
            InvalidateVisual();
        }

        private void TextOnPathElement_Loaded(object sender, RoutedEventArgs e)
        {
            Attach(DataContext as XElement);
            // A text that has no characters yet was just placed, so it goes straight into editing.
            if (null != act && null != DataContext as XElement && string.IsNullOrEmpty(Text))
                act(true);
        }

        private void TextOnPathElement_Unloaded(object sender, RoutedEventArgs e)
        {
            Attach(null);
        }

        /// <summary>
        /// Moves the change listener to the given element (none for null).
        /// </summary>
        private void Attach(XElement element)
        {
            if (_element == element)
                return;
            if (null != _element)
                _element.Changed -= Element_Changed;
            _element = element;
            if (null != _element)
                _element.Changed += Element_Changed;
        }

        private void Element_Changed(object sender, XObjectChangeEventArgs e)
        {
            var element = DataContext as XElement;
            if (null == element)
                return;
            var attribute = sender as XAttribute;
            if (null != attribute && attribute.Parent == element)
                Synchronize(element, attribute.Name.LocalName);
            // A change anywhere under Curves moves the path; the curve is built again once, at
            // the next drawing, however many anchor values changed.
            var changed = sender as XObject;
            for (var parent = changed is XElement ? changed as XElement : changed.Parent; null != parent; parent = parent.Parent)
            {
                if ("Curves" == parent.Name.LocalName)
                {
                    _isCurveChanged = true;
                    break;
                }
            }
            InvalidateVisual();
        }

        private void SynchronizeAll(XElement element)
        {
            foreach (var name in new string[] { "Text", "FontPoint", "LineAlignType", "FitCurveState" })
                Synchronize(element, name);
            var first = element.Elements("TextCharacters").FirstOrDefault();
            if (null == first)
                return;
            var family = Fonts.SystemFontFamilies.Where(x => x.Source == first.GetAttribute("FontName"));
            if (0 < family.Count())
                SetCurrentValue(FontFamilyProperty, family.First());
            SetCurrentValue(FontStyleProperty, 0 == first.XParserInt("ItalicType") ? FontStyles.Normal : FontStyles.Italic);
        }

        /// <summary>
        /// Copies one attribute of the element into the matching property.
        /// </summary>
        private void Synchronize(XElement element, string name)
        {
            if (null == element.Attribute(name))
                return;
            switch (name)
            {
                case "Text":
                    SetCurrentValue(TextProperty, element.GetAttribute("Text"));
                    break;
                case "FontPoint":
                    SetCurrentValue(FontPointProperty, element.XParserDouble("FontPoint"));
                    break;
                case "LineAlignType":
                    SetCurrentValue(LineAlimentProperty, element.XParserInt("LineAlignType"));
                    break;
                case "FitCurveState":
                    SetCurrentValue(FitCurveStateProperty, element.XParserInt("FitCurveState"));
                    break;
            }
        }

        /// <summary>
        /// Builds the curve from the first Curves of the element; without anchor points there is
        /// no curve and nothing is drawn.
        /// </summary>
        private void BuildCurveGraphic(XElement element)
        {
            _isCurveChanged = false;
            var curves = element.Elements("Curves").FirstOrDefault();
            if (null == curves || !curves.Elements("AnchorPoints").Any())
            {
                CurveGraphic = null;
                return;
            }
            CurveGraphic = GraphicTextTool.CreatePathFiguresRawXElement(curves,
                               new Size(element.XParserDouble("CharWidth"), element.XParserDouble("CharHeight")));
        }

        private static void OnInvalidatePathFigureChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textOnPath = d as TextOnPathElement;
            var element = textOnPath.DataContext as XElement;
            if (null == element)
                return;
            textOnPath.BuildCurveGraphic(element);
            textOnPath.InvalidateVisual();
        }
        #endregion
    }
}
