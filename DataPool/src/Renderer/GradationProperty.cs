/*
 * Holds a gradient for rendering: a Type of NoneType, LinearType or RadialType, start, end and
 * highlight points, and lists of offsets and colors. New instances are linear from (0,0) to (1,1)
 * with empty lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using DataPool.Common;

namespace DataPool.Renderer {
	public class GradationProperty : IRWorksProperty
	{
		public int PropertyId { get; set; }
		public const int NoneType = 0;
		public const int LinearType = 1;
		public const int RadialType = 2;
		public int Type { get; set; }
		public Point StartPoint { get; set; }
		public Point EndPoint { get; set; }
		public Point Highlight { get; set; }
		public List<double> Offsets { get; set; }
		public List<Color> Colors { get; set; }
   	 	public GradationProperty()
		{
			PropertyId = -1;
			Type = LinearType;
			StartPoint = new Point(0, 0);
			EndPoint = new Point(1, 1);
			Highlight = new Point(0, 0);
			Offsets = new List<double>();
			Colors = new List<Color>();
		}
		public IRWorksProperty Clone()
		{
			var p = new GradationProperty();
			p.PropertyId = PropertyId;
			p.Type = Type;
			p.StartPoint = StartPoint;
			p.EndPoint = EndPoint;
			p.Highlight = Highlight;
			foreach (double f in Offsets) {
				double i = f;
				p.Offsets.Add(i);
			}
			foreach (Color c in Colors) {
				// Color.FromRgb rebuilds each color with alpha 255, so translucent colors become
				// opaque in the clone.
				p.Colors.Add(Color.FromRgb(c.R, c.G, c.B));
			}
			return p;
		}
	}
}
