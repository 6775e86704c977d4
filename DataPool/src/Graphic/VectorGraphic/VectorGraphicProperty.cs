/*
 * Defines the vector graphic style model. SolidColor is a color with an optional spot color type
 * and name, ColorStop and Gradation describe gradients, and VectorGraphicProperty combines edge
 * settings with a fill chosen by FillType. Each type's Clone copies nested lists item by item so
 * copies share no mutable objects. The helper types have IsEqual for field-by-field comparison.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DataPool.Common;

namespace DataPool.Graphic.VectorGraphic
{
	public class SolidColor
	{
		/// <summary>
		/// Spot color kinds stored in SpotColorType; the parameterless constructor uses SpotNone.
		/// </summary>
		public const int SpotNone = 0;
		public const int SpotBasic = 1;
		public const int SpotSilver = 2;
		public Color Color { get; set; }
		public int SpotColorType { get; set; }
		public string SpotColorName { get; set; }
		public SolidColor()
		{
			Color = new Color();
			SpotColorType = SpotNone;
			SpotColorName = "";
		}
		public SolidColor(Color color, int spotColorType, string spotColorName)
		{
			Color = color;
			SpotColorType = spotColorType;
			SpotColorName = spotColorName;
		}
		public SolidColor Clone()
		{
			return new SolidColor {
				Color = this.Color,
				SpotColorType = this.SpotColorType,
				SpotColorName = this.SpotColorName,
			};
		}
		/// <summary>
		/// Compares color, spot type and spot name by value; other must not be null, or a
		/// NullReferenceException is thrown.
		/// </summary>
		public bool IsEqual(SolidColor other)
		{
			if (this.Color != other.Color || this.SpotColorType != other.SpotColorType || this.SpotColorName != other.SpotColorName) {
				return false;
			}
			return true;
		}
	}

	public class ColorStop
	{
		public Color Color { get; set; }
		public double Offset { get; set; }
		public ColorStop()
		{
			Color = new Color();
			Offset = 0.0;
		}
		public ColorStop(Color color, double offset)
		{
			Color = color;
			Offset = offset;
		}
		public ColorStop Clone()
		{
			return new ColorStop {
				Color = this.Color,
				Offset = this.Offset,
			};
		}
		/// <summary>
		/// Offsets use exact floating-point equality, so an offset of 0.3 and one computed as 0.1 +
		/// 0.2 count as different.
		/// </summary>
		public bool IsEqual(ColorStop other)
		{
			if (this.Color != other.Color || this.Offset != other.Offset) {
				return false;
			}
			return true;
		}
	}

	public class Gradation
	{
		public bool IsLinear { get; set; }
		public Point StartPoint { get; set; }
		public Point EndPoint { get; set; }
		public Point Highlight { get; set; }
		public List<ColorStop> ColorStops { get; set; }
		public Gradation()
		{
			IsLinear = true;
			StartPoint = new Point(0.0, 0.0);
			EndPoint = new Point(1.0, 1.0);
			Highlight = new Point(0.5, 0.5);
			ColorStops = new List<ColorStop>();
		}
		/// <summary>
		/// Both list-taking constructors clone every stop, so later changes to the caller's stops
		/// do not reach this gradation.
		/// </summary>
		public Gradation(bool isLinear, Point startPoint, Point endPoint, Point highlight, params ColorStop[] colorStops)
		{
			IsLinear = isLinear;
			StartPoint = startPoint;
			EndPoint = endPoint;
			Highlight = highlight;
			ColorStops = new List<ColorStop> ();
			foreach (ColorStop stop in colorStops) {
				ColorStops.Add (stop.Clone());
			}
		}
		public Gradation(bool isLinear, Point startPoint, Point endPoint, Point highlight, List<ColorStop> colorStops)
		{
			IsLinear = isLinear;
			StartPoint = startPoint;
			EndPoint = endPoint;
			Highlight = highlight;
			ColorStops = new List<ColorStop> ();
			foreach (ColorStop stop in colorStops) {
				ColorStops.Add (stop.Clone());
			}
		}
		public Gradation Clone()
		{
			var g = new Gradation();
			g.IsLinear = IsLinear;
			g.StartPoint = StartPoint;
			g.EndPoint = EndPoint;
			g.Highlight = Highlight;
			g.ColorStops.Clear();
			// Stops are cloned one by one so the copy and the source can be edited independently.
			foreach (ColorStop stop in ColorStops) {
				g.ColorStops.Add (stop.Clone());
			}
			return g;
		}
		public bool IsEqual(Gradation other)
		{
			// Scalar and count checks run first; a count mismatch returns false before the loop,
			// which keeps the indexing of other.ColorStops within range.
			if (this.IsLinear != other.IsLinear || this.StartPoint != other.StartPoint || this.EndPoint != other.EndPoint || this.Highlight != other.Highlight || this.ColorStops.Count != other.ColorStops.Count) {
				return false;
			}
			int count = this.ColorStops.Count;
			// Stops are compared by position, so the same stops in a different order are not
			// equal.
			for (int i = 0; i < count; i++) {
				if (!this.ColorStops [i].IsEqual (other.ColorStops [i])) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// x.propertyId: 図形の一意なID
	/// </summary>
	public class VectorGraphicProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public bool IsEdge { get; set; }
		/// <summary>
		/// Values are set explicitly, so reordering the members does not change the stored numbers.
		/// </summary>
		public enum EdgeLineTypeEnum {
			SolidLine = 0,
			DottedLine = 1,
			DashedLine = 2,
			LongDashedLine = 3,
			DashedShortDashedLine = 4,
			DashedDoubleShortDashedLine = 5,
			LongDashedShortDashedLine = 6,
			LongDashedDoubleShortDashedLine = 7,
		}
		public EdgeLineTypeEnum EdgeLineType { get; set; }
		public double EdgeWidth { get; set; }
		public List<SolidColor> EdgeColors { get; set; }
		/// <summary>
		/// FillType takes one of these values; SolidFillColors and Gradations hold the fill data,
		/// and setting FillType clears neither list.
		/// </summary>
		public const int FillNone = 0;
		public const int SolidFill = 1;
		public const int GradationFill = 2;
		public int FillType { get; set; }
		public List<SolidColor> SolidFillColors { get; set; }
		public List<Gradation> Gradations { get; set; }
    	public VectorGraphicProperty()
		{
			PropertyId = -1;
			IsEdge = true;
			EdgeLineType = EdgeLineTypeEnum.SolidLine;
			EdgeWidth = 1;
			EdgeColors = new List<SolidColor>();
			FillType = FillNone;
			SolidFillColors = new List<SolidColor>();
			Gradations = new List<Gradation>();
		}
		public IRWorksProperty Clone()
		{
			// Starting from a fresh instance, each list is cleared and refilled with cloned items,
			// giving a deep copy whose PropertyId matches the source.
			var p = new VectorGraphicProperty();
			p.PropertyId = this.PropertyId;
			p.IsEdge = this.IsEdge;
			p.EdgeLineType = this.EdgeLineType;
			p.EdgeWidth = this.EdgeWidth;
			p.EdgeColors.Clear();
			foreach (SolidColor c in this.EdgeColors) {
				p.EdgeColors.Add(c.Clone());
			}
			p.FillType = this.FillType;
			p.SolidFillColors.Clear();
			foreach (SolidColor c in this.SolidFillColors) {
				p.SolidFillColors.Add(c.Clone());
			}
			p.Gradations.Clear();
			foreach (Gradation c in this.Gradations) {
				p.Gradations.Add(c.Clone());
			}
			return p;
		}
	}
}
