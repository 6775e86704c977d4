using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using GalvaVan.Common;
using GalvaVan.Dictionary;
using GalvaVan.GraphicTool;
using GalvaVan.Utilities;

namespace GalvaVan.PreviewGraphics
{
	/// <summary>
	/// Reads what a preview graphic draws from its element, as the design sheet and the print
	/// draw it; the parameter names the part: "Transform" (box → sheet: mirror, skew, rotation
	/// about the box centre, then the move to Left/Top), "Points" (star and polygon vertices in
	/// the box), "Figures" (curve and text outline in the box), "Fill", "Stroke", "Thickness"
	/// (edge width in points → millimetres), "Dash", "Visibility" (hidden graphics are not
	/// output) and "CutStroke" (the CutContour colour that the cutter follows).
	/// </summary>
	public class PreviewShapeConverter : IValueConverter
	{
		private const double MillimetrePerPoint = 25.4 / 72.0;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			XElement x = value as XElement;
			if (x == null)
			{
				return DependencyProperty.UnsetValue;
			}

			switch (parameter as string)
			{
				case "Transform":
					return new MatrixTransform(GraphicEditor.CreateDesignMatrix(x));
				case "Points":
					Size size = XElementUtility.GetXElementWidthHeight(x);
					if (XElementUtility.GetXGraphicTypeName(x) == "StarGraphic")
					{
						return PolygonPointsUtility.MakeStarVertex(size,
							XElementUtility.XParserInt(x, XElementUtility.StarVertex),
							XElementUtility.XParserDouble(x, XElementUtility.StarTwist),
							XElementUtility.XParserPoint(x, XElementUtility.StarConcave));
					}
					return PolygonPointsUtility.MakePolygonVertex(size, XElementUtility.XParserInt(x, XElementUtility.PolygonVertex));
				case "Figures":
					return GraphicEditor.CreateLocalFigures(x);
				case "Fill":
					return VariousBrushesDictionary.Instance.GetFillBrush(XElementUtility.GetXElementFillType(x), x.Element("SolidFillColors"), x.Element("Gradations"));
				case "Stroke":
					XElement edge = x.Element("EdgeColors");
					return VariousBrushesDictionary.Instance.GetLineBrush(x, edge == null ? Colors.Transparent : XElementUtility.XParserColor(edge, "Color"));
				case "Thickness":
					return XElementUtility.XParserDouble(x, "EdgeWidth") * MillimetrePerPoint;
				case "Dash":
					return LineStyleDictionary.Instance.GetItem(x) ?? new DoubleCollection();
				case "Visibility":
					return XElementUtility.XParserBool(x, XElementUtility.Visible) ? Visibility.Visible : Visibility.Collapsed;
				case "CutStroke":
					return new SolidColorBrush(CustomColorInfoHolder.Instance.Where(y => y.Name == "CutContour").First().OutputColor);
			}
			return DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// The preview only shows the element.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}
	}
}
