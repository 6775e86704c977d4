/*
 * Turns the XElements of a multi-binding into a WPF PathFigureCollection. Convert copies the bound
 * elements into a collection, CreatePathFigures makes one figure per element, and CreatePathFigure
 * turns each element's points into a start point plus one PolyBezierSegment. Conversion runs in
 * one direction only.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Utilities;
using System.Collections.ObjectModel;


namespace GalvaVan.Converter {
    // XMLの点列参照 → 相対位置を修正 → PathFigureCollection
    class PathFigureConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            
            // Any other type in values[0] yields null, and the path draws nothing.
            var test = values[0] as ReadOnlyCollection<object>;
            if (test == null) { return null; }

            Collection<XElement> figureElements = new Collection<XElement>();
            // The foreach casts each item, so an item that is not an XElement throws
            // InvalidCastException.
            foreach (XElement item in test) {
                figureElements.Add(item);
            }
            return CreatePathFigures(figureElements);
        } // end of Convert

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            return null;
        } // end of ConvertBack

        const string _isClosed = "IsClosed";
        public static PathFigureCollection CreatePathFigures(Collection<XElement> collection) {
            // An empty input gives null, not an empty collection.
            if (collection.Count() == 0) { return null; }

            var pathfigures = new PathFigureCollection();
            for (int i = 0; i < collection.Count(); i++) {
                var element = collection.ElementAt(i);

                // Elements with no points give null and are skipped, so the result can hold fewer
                // figures than there are elements.
                var figure = CreatePathFigure(element);
                if (figure != null) {
                    pathfigures.Add(figure);
                } 
            } // end of for
            return pathfigures;
        } // end of CreatePathFigures


        #region "生成カーブ作成"

        private static PathFigure CreatePathFigure(XElement curves) {
            // The attribute must be present, or Value throws NullReferenceException; only the
            // exact lowercase text "true" closes the figure.
            var isclose = curves.Attribute(_isClosed).Value == "true";
            var figure = new PathFigure() { IsClosed = isclose };

            PolyBezierSegment line = new PolyBezierSegment();
            Point leftop = new Point();
            var points = PointUtility.CreatePathPoint(curves, 1.0d, 1.0d,ref leftop);

            if (points.Count < 1) { return null; }
            // The first point becomes StartPoint and the rest feed the segment, which reads them
            // in groups of control, control, end; for example seven points give a start point and
            // two cubic curves.
            figure.StartPoint = points.First();
            points.RemoveAt(0);

            line.Points = points;
            figure.Segments.Add(line);
            return figure;
        } // end of CreatePathFigure

        #endregion
    } // end of PathFigureConverter
}
