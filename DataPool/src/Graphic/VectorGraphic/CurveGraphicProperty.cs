/*
 * Describes curve geometry as nested records. A CurveGraphicProperty holds a list of curves, each
 * CurveProperty holds an open or closed list of anchor points, and each CurveAnchorProperty stores
 * a position together with front and back coordinate pairs. Clone at every level builds new
 * objects and copies child lists element by element, so a cloned graphic shares no list or anchor
 * with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataPool.Graphic.VectorGraphic
{
	using Common;
	using OutputProfile;

	public class CurveAnchorProperty
	{
		public bool IsRelate { get; set; }
		public double Left { get; set; }
		public double Top { get; set; }
		public double FrontX { get; set; }
		public double FrontY { get; set; }
		public double BackX { get; set; }
		public double BackY { get; set; }

		public CurveAnchorProperty()
		{
			// IsRelate is not set here, so it starts false.
			Left = Top = FrontX = FrontY = BackX = BackY = 0.0;
		}

		public CurveAnchorProperty Clone()
		{
			CurveAnchorProperty c = new CurveAnchorProperty();
			c.IsRelate = this.IsRelate;
			c.Left = this.Left;
			c.Top = this.Top;
			c.FrontX = this.FrontX;
			c.FrontY = this.FrontY;
			c.BackX = this.BackX;
			c.BackY = this.BackY;
			return c;
		}
	}

	public class CurveProperty
	{
		public bool IsClosed { get; set; }
		public List<CurveAnchorProperty> AnchorPoints { get; set; }

		public CurveProperty()
		{
			IsClosed = false;
			AnchorPoints = new List<CurveAnchorProperty>();
		}

		public CurveProperty Clone()
		{
			CurveProperty c = new CurveProperty();
			c.IsClosed = this.IsClosed;
			foreach (CurveAnchorProperty i in this.AnchorPoints)
			{
				c.AnchorPoints.Add(i.Clone());
			}
			return c;
		}
	}

	public class CurveGraphicProperty : IRWorksProperty
	{
		/// <summary>
		/// プロパティID
		/// </summary>
		public int PropertyId { get; set; }
		public List<CurveProperty> Curves { get; set; }

		public CurveGraphicProperty()
		{
			PropertyId = -1;
			// Curves starts as an empty list rather than null, so Clone and callers can add to it
			// directly.
			Curves = new List<CurveProperty>();
		}

		public IRWorksProperty Clone()
		{
			CurveGraphicProperty p = new CurveGraphicProperty();
			p.PropertyId = this.PropertyId;
			foreach (CurveProperty c in this.Curves)
			{
				p.Curves.Add(c.Clone());
			}
			return p;
		}
	}

	public class CurveGraphicProperties : TorvaTroProperties<CurveGraphicProperty>
	{
		/// <summary>
		/// Returns a deep copy: each graphic is cloned, and its Clone in turn clones every curve
		/// and anchor point.
		/// </summary>
		public override TorvaTroProperties<CurveGraphicProperty> CopyProperties()
		{
			CurveGraphicProperties p = new CurveGraphicProperties();
			foreach (CurveGraphicProperty i in this)
			{
				p.Add(i.Clone() as CurveGraphicProperty);
			}
			return p;
		}

		public override void MergeProperties(TorvaTroProperties<CurveGraphicProperty> source)
		{
			// Source curves are added by reference; a curve already matched by
			// TorvaTroPropertyComparer is skipped, not updated.
			foreach (CurveGraphicProperty p in source)
			{
				// 重複を許容しないので一致するものがなければ追加。
				if (!this.Contains(p, new TorvaTroPropertyComparer<CurveGraphicProperty>()))
				{
					this.Add(p);
				}
			}
		}
	}
}
