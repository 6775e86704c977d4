/*
 * Defines the layout settings of a product and their collection: mode, origin, size, scale, aspect
 * lock, direction in quarter-turn steps, mirroring, a circulation count and a gulf value. The
 * collection's CopyProperties returns independent clones, while MergeProperties replaces its
 * contents with the source's own objects.
 */
using System.Windows;
using System.Xml.Serialization;

namespace DataPool.Product.Common
{
	using global::DataPool.Common;
	using OutputProfile;

	public class ProductLayoutProperty : IRWorksProperty
	{
		/// <summary>
		/// Numbering starts at 1, so Sheet is 1 and GraphicRect is 2. A zero value, which default
		/// produces, names neither member.
		/// </summary>
		public enum LayoutModeEnum
		{
			/// <summary>
			/// ジョブ用紙サイズ
			/// </summary>
			Sheet = 1,
			/// <summary>
			/// ジョブ用紙サイズGraphic矩形
			/// </summary>
			GraphicRect
		}

		public enum JobDirectionEnum
		{
			/// <summary>
			/// 0度[deg]
			/// </summary>
			Direction_0Deg,
			/// <summary>
			/// 90度[deg]
			/// </summary>
			Direction_90Deg,
			/// <summary>
			/// 180度[deg]
			/// </summary>
			Direction_180Deg,
			/// <summary>
			/// 270度[deg]
			/// </summary>
			Direction_270Deg
		}

		public int PropertyId { get; set; }
		public LayoutModeEnum LayoutMode { get; set; }
		public Point Origin { get; set; }
		public Size Size { get; set; }
		public Size Scale { get; set; }
		public bool IsKeepAspect { get; set; }
		public JobDirectionEnum Direction { get; set; }
		public bool IsHorizontalMirror { get; set; }
		public bool IsVerticalMirror { get; set; }
		public int Circulation { get; set; }
		public double Gulf { get; set; }

		public ProductLayoutProperty()
		{
			PropertyId = -1;
			LayoutMode = LayoutModeEnum.Sheet;
			Size = new Size(210.0, 294.0);
			Origin = new Point(0, 0);
			Scale = new Size(100.0, 100.0);
			IsKeepAspect = true;
			Direction = JobDirectionEnum.Direction_0Deg;
			IsHorizontalMirror = false;
			IsVerticalMirror = false;
			Circulation = 1;
			Gulf = 0.0;
		}

		/// <summary>
		/// Every field is a value type (enums, bools, numbers, and the Point and Size structs), so
		/// assigning each one gives a fully independent copy.
		/// </summary>
		public IRWorksProperty Clone()
		{
			return new ProductLayoutProperty()
			{
				PropertyId = this.PropertyId,
				LayoutMode = this.LayoutMode,
				Origin = this.Origin,
				Size = this.Size,
				Scale = this.Scale,
				IsKeepAspect = this.IsKeepAspect,
				Direction = this.Direction,
				IsHorizontalMirror = this.IsHorizontalMirror,
				IsVerticalMirror = this.IsVerticalMirror,
				Circulation = this.Circulation,
				Gulf = this.Gulf
			};
		}
	}

	public class ProductLayoutProperties : TorvaTroProperties<ProductLayoutProperty>
	{
		// 関数はオーバーライドして中身をカスタマイズすることが出来る。

		public override TorvaTroProperties<ProductLayoutProperty> CopyProperties()
		{
			ProductLayoutProperties p = new ProductLayoutProperties();
			foreach (ProductLayoutProperty i in this)
			{
				p.Add(i.Clone() as ProductLayoutProperty);
			}
			return p;
		}

		public override void MergeProperties(TorvaTroProperties<ProductLayoutProperty> source)
		{
			// Clear runs first, so the result holds exactly the source's items in source order,
			// replacing rather than merging. The items are added as the same objects, not clones,
			// so later edits through either collection affect both.
			this.Clear();
			source.ForEach(x => this.Add(x));
		}
	}
}
