/*
 * Rebuilds the anchor points of a text element's fit curve, either as a three-point arch or as a
 * two-point straight line. Each path removes the old AnchorPoints, measures the baseline of sample
 * text in the first system font, writes new AnchorPoints into the element's Curves child, moves
 * the element's Top, and then resets the matching DataPool property to the same number of blank
 * anchors. Keeping that count equal to the XML anchors is why ClearDataPool gets 3 or 2.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using DataPool;
using GalvaVan.Queries;
using DataPool.Graphic.VectorGraphic;
using GalvaVan.Utilities;


namespace GalvaVan.Graphic.TextCore
{
    public class FitCurveHolder
    {
        #region "カーブ生成"

        /// <summary>
        /// カーブを生成する
        /// </summary>
        public static void CreateCurve(XElement element,double textlength)
        {
            ClearLine(element);
            // The sample text is measured only for its Baseline, which sets the vertical position
            // of the end anchors.
            FormattedText _ft = new FormattedText("ABCabcjq",
                new CultureInfo(DataPool.DataPool.Instance.Preference.Language), FlowDirection.LeftToRight,
                new Typeface(Fonts.SystemFontFamilies.First().Source), 8.466666666666665, Brushes.White);
            List<XElement> _list = new List<XElement>();
            // With baseline b and textlength L, the arch's middle anchor sits at Y 0, so Top is
            // moved by -(b - L/8). For example, L = 80 moves Top by 10 - b.
            double _left = _ft.Baseline - textlength / 8;
            _list.Add(AnchorPoints(new Point(0, _ft.Baseline), new Point(0, 0), new Point(0, 0)));
            // The middle anchor has handles at -L/4 and +L/4 relative to itself, which gives a
            // smooth arch. The end anchors have zero handles.
            _list.Add(AnchorPoints(new Point(textlength / 2, 0), new Point(-textlength / 4, 0), new Point(textlength / 4, 0)));
            _list.Add(AnchorPoints(new Point(textlength, _ft.Baseline), new Point(0, 0), new Point(0, 0)));
            // The element must have a Curves child, or Element returns null and Add throws.
            element.Element(XName.Get("Curves")).Add(_list);
            double _top = XElementUtility.GetXElementTopLeft(element).Y - _left;
            XElementUtility.SetXElementTop(element, _top);
            ClearDataPool(element,3);
        }

        /// <summary>
        /// 単純な一直線にする
        /// </summary>
        public static void CreateLine(XElement element,double textlength)
        {
            ClearLine(element);
            FormattedText _ft = new FormattedText("ABCabcjq",
                new CultureInfo(DataPool.DataPool.Instance.Preference.Language), FlowDirection.LeftToRight,
                new Typeface(Fonts.SystemFontFamilies.First().Source), 8.466666666666665, Brushes.White);
            List<XElement> _list = new List<XElement>();
            _list.Add(AnchorPoints(new Point(0, _ft.Baseline), new Point(0, 0), new Point(0, 0)));
            _list.Add(AnchorPoints(new Point(textlength, _ft.Baseline), new Point(0, 0), new Point(0, 0)));
            element.Element(XName.Get("Curves")).Add(_list);
            // Both anchors sit on the baseline, so Top is moved down by b.
            double _top = XElementUtility.GetXElementTopLeft(element).Y + _ft.Baseline;
            XElementUtility.SetXElementTop(element, _top);
            ClearDataPool(element,2);
        }

        /// <summary>
        /// 直線を含むベジェを削除する
        /// </summary>
        private static void ClearLine(XElement element)
        {
            // Removes every AnchorPoints child of Curves, whether it belongs to a curve or a line.
            element.Element(XName.Get("Curves")).Elements(XName.Get("AnchorPoints")).Remove(); ;
        }

        /// <summary>
        /// DataPool内を変更し、テキストの更新を行う
        /// </summary>
        private static void ClearDataPool(XElement element,int deletecount)
        {
            List<int> _xlist = new List<int> { XElementUtility.XParserInt(element, "PropertyId") };
            // The PropertyId attribute selects the TextGraphicProperty. First() throws if the
            // result is empty or its first property has no curves.
            IEnumerable<TextGraphicProperty> _textproperty = GraphicText.Get(_xlist);
            if (_textproperty != null)
            {
                // The old anchors are replaced by deletecount default CurveAnchorProperty entries.
                _textproperty.First().Curves.First().AnchorPoints.Clear();
                for (int i = 0; i < deletecount; i++)
                {
                    _textproperty.First().Curves.First().AnchorPoints.Add(new CurveAnchorProperty());
                }
            }
        }

        /// <summary>
        /// ベジェポイント生成
        /// </summary>
        private static XElement AnchorPoints(Point point,Point front,Point back)
        {
            // Numbers are written with ToString in the current culture's format. IsRelate is
            // always "true" for the anchors built here.
            return new XElement("AnchorPoints", new XAttribute("Left", point.X.ToString()),
                    new XAttribute("Top", point.Y.ToString()),
                    new XAttribute("FrontX", front.X.ToString()),
                    new XAttribute("FrontY", front.Y.ToString()),
                    new XAttribute("BackX", back.X.ToString()),
                    new XAttribute("BackY", back.Y.ToString()),
                    new XAttribute("IsRelate", "true"));
        }
        #endregion
    }
}
