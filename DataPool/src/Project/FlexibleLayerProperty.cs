/*
 * Describes a layer: id, name, lock and visibility flags and a list of group ids. Clone builds a
 * separate Groups list, while GetConcreteObjectList and SetConcreteObjectList expose that list by
 * reference.
 */
using DataPool.Common;
using System.Collections.Generic;

namespace DataPool.Project
{
	public class FlexibleLayerProperty : IRWorksProperty, IConcreteObjectList, IVisible, IName
	{
		public int PropertyId { get; set; }

		public string Name { get; set; }

		public bool IsLocked { get; set; }

		public bool IsVisible { get; set; }

		public List<int> Groups { get; set; }

		public FlexibleLayerProperty()
		{
			this.PropertyId = -1;
			this.Name = "";
			this.IsLocked = false;
			this.IsVisible = true;
			this.Groups = new List<int>();
		}

		/// <summary>
		/// The group ids are added one by one, so the copy's Groups list is separate from this
		/// layer's list.
		/// </summary>
		public IRWorksProperty Clone()
		{
			FlexibleLayerProperty props = new FlexibleLayerProperty();

			props.PropertyId = this.PropertyId;
			props.Name = this.Name;
			props.IsLocked = this.IsLocked;
			props.IsVisible = this.IsVisible;
			foreach (int n in this.Groups) {
				props.Groups.Add(n);
			}

			return props;
		}

		/// <summary>
		/// Returns the live list, so any change the caller makes alters this layer's groups.
		/// </summary>
		public List<int> GetConcreteObjectList()
		{
			return this.Groups;
		}
		/// <summary>
		/// Stores the given reference as is, with no copy and no null check.
		/// </summary>
		public void SetConcreteObjectList(List<int> list)
		{
			this.Groups = list;
		}
	}
}
