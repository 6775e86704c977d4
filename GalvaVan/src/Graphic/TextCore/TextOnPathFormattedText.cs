using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace GalvaVan.Graphic.TextCore
{
    /// <summary>
    /// パスに沿わせる一文字分の書式付きテキスト
    /// The size is given in points and turned into drawing units (mm) by FONTPOINT_FACTOR, so
    /// 24 pt gives an em size of about 8.47.
    /// </summary>
    public class TextOnPathFormattedText : FormattedText
    {
        /// <summary>
        /// 太さ 1 あたりに加える輪郭の幅（em サイズに対する比）
        /// </summary>
        private const double WEIGHT_STROKE_RATIO = 0.02;

        /// <summary>
        /// 生成時のフォントポイント
        /// </summary>
        private readonly double _fontPoint;

        /// <summary>
        /// 字間（文字の後ろに足す幅）
        /// </summary>
        private readonly double _whitespace;

        public TextOnPathFormattedText(string text, CultureInfo culture, FlowDirection flow, Typeface typeface, double fontPoint, Brush brush, double whitespace)
            : base(text, culture, flow, typeface, fontPoint * TextOnPathCommon.FONTPOINT_FACTOR, brush)
        {
            _fontPoint = fontPoint;
            _whitespace = whitespace;
        }

        /// <summary>
        /// 行の上端からパスまでの距離（ベースライン）
        /// Row 0 sits with its baseline on the path; each following row lies one line pitch
        /// (line height × linespace) further below it, so its value falls by that pitch.
        /// </summary>
        public double CalcBaseLine(double linespace, double fontPoint, int row)
        {
            return Baseline - row * Height * (fontPoint / _fontPoint) * linespace;
        }

        /// <summary>
        /// 行間によって増える高さの合計
        /// With linespace 1 the rows touch, so nothing is added; 1.5 adds half a line height
        /// between each pair of rows.
        /// </summary>
        public double CalcLinespace(double linespace, int rows)
        {
            return rows * Height * (linespace - 1d);
        }

        /// <summary>
        /// 字間を含めた文字の送り幅
        /// Line breaks take no gap, since they are not drawn.
        /// </summary>
        public double WidthWhitespaceScaling
        {
            get
            {
                if ("\r" == Text || "\n" == Text)
                    return WidthIncludingTrailingWhitespace;
                return WidthIncludingTrailingWhitespace + _whitespace;
            }
        }

        /// <summary>
        /// 太さを反映した文字の形状
        /// Weight 1 is the plain glyph. Above 1 the outline is widened and merged in; below 1
        /// the widened outline is cut away, so the glyph gets thinner.
        /// </summary>
        public Geometry BuildGeometryIncludingWeight(double weight)
        {
            var geometry = BuildGeometry(new Point(0d, 0d));
            if (null == geometry || geometry.IsEmpty() || 1d == weight)
                return geometry;

            var thickness = System.Math.Abs(weight - 1d) * WEIGHT_STROKE_RATIO * _fontPoint * TextOnPathCommon.FONTPOINT_FACTOR;
            var outline = geometry.GetWidenedPathGeometry(new Pen(Brushes.Black, thickness));
            return Geometry.Combine(geometry, outline, weight > 1d ? GeometryCombineMode.Union : GeometryCombineMode.Exclude, null);
        }
    }
}
