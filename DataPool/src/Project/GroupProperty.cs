using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace DataPool.Project
{
	using Common;
	using OutputProfile;

	/// <summary>
	/// A group holds graphic ids in Graphics and matching bounds in Bounds; the two lists are kept
	/// separately.
	/// </summary>
	public class GroupProperty : IRWorksProperty, IConcreteObjectList, IVisible, IName
	{
		/// <summary>
		/// プロパティID
		/// </summary>
		public int PropertyId { get; set; }
		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// 図形タイプ名
		/// </summary>
		public string GraphicTypeName { get; set; }
		/// <summary>
		/// 左上Y座標[mm]
		/// </summary>
		public double Top { get; set; }
		/// <summary>
		/// 左上X座標[mm]
		/// </summary>
		public double Left { get; set; }
		/// <summary>
		/// 図形領域中心座標[mm]
		/// </summary>
		public Point Center { get; set; }
		/// <summary>
		/// 図形領域幅[mm]
		/// </summary>
		public double Width { get; set; }
		/// <summary>
		/// 図形領域高さ[mm]
		/// </summary>
		public double Height { get; set; }
		/// <summary>
		/// X倍率[%]
		/// </summary>
		public double ScaleX { get; set; }
		/// <summary>
		/// Y倍率[%]
		/// </summary>
		public double ScaleY { get; set; }
		/// <summary>
		/// 回転角[度]
		/// </summary>
		public double RotateAngle { get; set; }
		/// <summary>
		/// 傾き角[度]
		/// </summary>
		public double SkewAngle { get; set; }
		/// <summary>
		/// ロック中か
		/// </summary>
		public bool IsLocked { get; set; }
		/// <summary>
		/// 可視か
		/// </summary>
		public bool IsVisible { get; set; }
		/// <summary>
		/// 不透明度
		/// </summary>
		public double Opacity { get; set; }
		/// <summary>
		/// アスペクト比を保っているか
		/// </summary>
		public bool IsKeepAspect { get; set; }
		/// <summary>
		/// 水平方向へ鏡像反転しているか
		/// </summary>
		public bool IsHorizontalMirror { get; set; }
		/// <summary>
		/// 垂直方向へ鏡像反転しているか
		/// </summary>
		public bool IsVerticalMirror { get; set; }
		/// <summary>
		/// コンクリートリスト、プロパティはインターフェース「IConcreteObjectList」の要求で名称の変更不可
		/// </summary>
		public List<int> Graphics { get; set; }
		/// <summary>
		/// バウンダリリスト、プロパティはインターフェース「IConcreteObjectList」の要求で名称の変更不可
		/// </summary>
		public List<Rect> Bounds { get; set; }

		public GroupProperty()
		{
			PropertyId = -1;
			Name = "";
			GraphicTypeName = "";
			Center = new Point(0, 0);
			// Scale defaults to 1.0 although the field is described in percent; Top, Left, Width,
			// Height and Opacity are left at 0.
			ScaleX = 1.0;
			ScaleY = 1.0;
			RotateAngle = 0.0;
			SkewAngle = 0.0;
			IsLocked = false;
			IsVisible = true;
			IsKeepAspect = true;
			IsHorizontalMirror = false;
			IsVerticalMirror = false;
			Graphics = new List<int>();
			Bounds = new List<Rect>();
		}

		public IRWorksProperty Clone()
		{
			// The id, name, type name, geometry, scale, rotation, skew, lock, visibility, opacity,
			// aspect, mirror flags and both lists are copied.
			GroupProperty p = new GroupProperty();
			p.PropertyId = this.PropertyId;
			p.Name = this.Name;
			p.GraphicTypeName = this.GraphicTypeName;
			p.Top = this.Top;
			p.Left = this.Left;
			p.Center = this.Center;
			p.Width = this.Width;
			p.Height = this.Height;
			p.ScaleX = this.ScaleX;
			p.ScaleY = this.ScaleY;
			p.RotateAngle = this.RotateAngle;
			p.SkewAngle = this.SkewAngle;
			p.IsLocked = this.IsLocked;
			p.IsVisible = this.IsVisible;
			p.Opacity = this.Opacity;
			p.IsKeepAspect = this.IsKeepAspect;
			p.IsHorizontalMirror = this.IsHorizontalMirror;
			p.IsVerticalMirror = this.IsVerticalMirror;
			// The lists are copied element by element so the clone does not share them with this
			// instance.
			foreach (int i in this.Graphics)
			{
				p.Graphics.Add(i);
			}
			foreach (Rect r in this.Bounds)
			{
				p.Bounds.Add(r);
			}
			return p;
		}

		/// <summary>
		/// インターフェースの実装
		/// </summary>
		public List<int> GetConcreteObjectList()
		{
			// Returns the live list; changes made by the caller change this group.
			return Graphics;
		}

		/// <summary>
		/// インターフェースの実装
		/// </summary>
		public void SetConcreteObjectList(List<int> list)
		{
			// Stores the given reference without copying; a null list is accepted here.
			Graphics = list;
		}

		/// <summary>
		/// インターフェースの実装
		/// </summary>
		public List<Rect> GetBoundaryList()
		{
			return Bounds;
		}

		/// <summary>
		/// インターフェースの実装
		/// </summary>
		public void SetBoundaryList(List<Rect> list)
		{
			Bounds = list;
		}
	}

	public class GroupProperties : TorvaTroProperties<GroupProperty>
	{
		public override TorvaTroProperties<GroupProperty> CopyProperties()
		{
			GroupProperties p = new GroupProperties();
			foreach (GroupProperty i in this)
			{
				// Each group is cloned, so the copy carries only the fields GroupProperty.Clone
				// copies.
				p.Add(i.Clone() as GroupProperty);
			}
			return p;
		}

		/// <summary>
		/// Items from source are added by reference, not cloned, so both collections then share
		/// them.
		/// </summary>
		public override void MergeProperties(TorvaTroProperties<GroupProperty> source)
		{
			foreach (GroupProperty p in source)
			{
				// 重複を許容しないので一致するものがなければ追加。
				if (!this.Contains(p, new TorvaTroPropertyComparer<GroupProperty>()))
				{
					// Duplicates are judged by TorvaTroPropertyComparer; existing entries are never
					// replaced.
					this.Add(p);
				}
			}
		}
	}
}
