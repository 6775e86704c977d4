/*
 * Converts anchor data held in XML into a single-figure cubic Bezier path for one-way binding.
 * Each anchor has Left and Top coordinates plus FrontX/FrontY and BackX/BackY control handles,
 * which are offsets from the anchor. Convert reads the anchors from the children of the first
 * XElement in the first bound value, and ConvertBack returns null.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.PreviewGraphics.Cut{
	public class TextOnPathShapeConverter : IMultiValueConverter
	{
		public System.Object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{

			ReadOnlyCollection<object> collection = values[0] as ReadOnlyCollection<object>;

			return CreatePathFiguresRawXElement(collection);
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}

		private PathFigure CreatePathFiguresRawXElement(ReadOnlyCollection<object> collection)
		{
			// A null or empty collection yields no figure, so the bound path shows nothing.
			if (collection == null || collection.Count() == 0)
			{
				return null;
			}
			PathFigure pathFigure = new PathFigure();
			PolyBezierSegment polyBezierSegment = new PolyBezierSegment();

			XElement element = collection.First() as XElement;

			var elements = element.Elements();

			Point point;
			// For anchors A0, A1 and A2, the points are A0+back, A1+front, A1, A1+back, A2+front
			// and A2, which makes two cubic curves of three points each, starting at A0. With a
			// single anchor, only the first branch runs, so the segment is never added and the
			// figure holds just its start point.
			for (int i = 0; i < elements.Count(); i++)
			{
				var points = elements.ElementAt(i);

				// Double.Parse uses the current thread culture, not the culture argument passed to
				// Convert.
				point = ConvertPoint(points.Attribute("Left").Value, points.Attribute("Top").Value);
				if (i == 0)
				{
					pathFigure.StartPoint = point;

					polyBezierSegment.Points.Add(OffsetPoint(point, points.Attribute("BackX").Value, points.Attribute("BackY").Value));
				}
				else if (i == elements.Count() - 1)
				{
					point = ConvertPoint(points.Attribute("Left").Value, points.Attribute("Top").Value);

					polyBezierSegment.Points.Add(OffsetPoint(point, points.Attribute("FrontX").Value, points.Attribute("FrontY").Value));

					polyBezierSegment.Points.Add(point);

					// The segment is attached only on the last anchor, after all of its points are
					// in place.
					pathFigure.Segments.Add(polyBezierSegment);
				}
				else
				{
					polyBezierSegment.Points.Add(OffsetPoint(point, points.Attribute("FrontX").Value, points.Attribute("FrontY").Value));

					polyBezierSegment.Points.Add(point);

					polyBezierSegment.Points.Add(OffsetPoint(point, points.Attribute("BackX").Value, points.Attribute("BackY").Value));
				}
			}

			return pathFigure;
		}


		/// <summary>
		/// Follows the same point layout as CreatePathFiguresRawXElement, but here the anchors are
		/// the items of an ObservableCollection held in the first value rather than the children of
		/// a single element.
		/// </summary>
		private PathFigure CreatePathFigures(object[] values)
		{
			if (values == null)
			{
				return null;
			}

			ObservableCollection<XElement> collection = values.ElementAt(0) as ObservableCollection<XElement>;

			if (collection == null || collection.Count() == 0)
			{
				return null;
			}
			PathFigure pathFigure = new PathFigure();
			PolyBezierSegment polyBezierSegment = new PolyBezierSegment();

			for (int i = 0; i < collection.Count(); i++)
			{
				XElement element = collection.ElementAt(i);

				Point point = ConvertPoint(element.Attribute("Left").Value, element.Attribute("Top").Value);
				if (i == 0)
				{
					pathFigure.StartPoint = point;

					polyBezierSegment.Points.Add(OffsetPoint(point, element.Attribute("BackX").Value, element.Attribute("BackY").Value));
				}
				else if (i == collection.Count() - 1)
				{
					point = ConvertPoint(element.Attribute("Left").Value, element.Attribute("Top").Value);

					polyBezierSegment.Points.Add(OffsetPoint(point, element.Attribute("FrontX").Value, element.Attribute("FrontY").Value));

					polyBezierSegment.Points.Add(point);

					pathFigure.Segments.Add(polyBezierSegment);
				}
				else
				{
					polyBezierSegment.Points.Add(OffsetPoint(point, element.Attribute("FrontX").Value, element.Attribute("FrontY").Value));

					polyBezierSegment.Points.Add(point);

					polyBezierSegment.Points.Add(OffsetPoint(point, element.Attribute("BackX").Value, element.Attribute("BackY").Value));
				}
			}

			return pathFigure;
		}


		private Point ConvertPoint(string x, string y)
		{
			return new Point(Double.Parse(x), Double.Parse(y));
		}

		/// <summary>
		/// Adds the handle offsets to the anchor: an anchor at (10, 20) with offsets of 5 and -3
		/// gives (15, 17).
		/// </summary>
		private Point OffsetPoint(Point source, string x, string y)
		{
			return new Point(source.X + Double.Parse(x), source.Y + Double.Parse(y));
		}
	}
}
