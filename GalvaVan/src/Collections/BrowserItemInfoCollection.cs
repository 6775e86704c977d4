/*
 * Holds the entries shown in a browser list and lets callers find or remove one by its integer
 * PropertyId. Each BrowserItemInfo carries a name, a date, an id, folder flags and a thumbnail,
 * and raises a change notification only for IsCurrentFolder. BrowserItemInfoCollection is an
 * observable list of these entries.
 */
using System;
using System.Collections.ObjectModel;
using GalvaVan.ViewModel;
using System.Windows.Media.Imaging;
using System.Windows;

namespace GalvaVan.Collections
{
	public class BrowserItemInfo : TorvaTroDataModel
	{
		private bool _isCurrentFolder;

		public string Name { get; set; }
		public DateTime RefixDate { get; set; }
		public int PropertyId { get; set; }
		public bool IsFolderInfo { get; set; }
		public UIElement ItemShape { get; set; }
		public bool IsCurrentFolder
		{
			get
			{
				return _isCurrentFolder;
			}
			set
			{
				if (value == _isCurrentFolder) return;
				_isCurrentFolder = value;
				SendPropertyChanged("IsCurrentFolder");
			}
		}
		public BitmapSource ProjectThumb { get; set; }

		public BrowserItemInfo()
		{
			this.Name = "";
			this.RefixDate = new DateTime();
			// PropertyId is the key that DeleteInfo and FindInfo match on, and -1 is its value
			// until a caller sets one.
			this.PropertyId = -1;
			this.IsFolderInfo = false;
			this.IsCurrentFolder = false;
			this.ProjectThumb = null;
		}

		/// <summary>
		/// Copies every property except ItemShape, which stays null on the clone; ProjectThumb
		/// refers to the same bitmap object, since BitmapSource is a reference type.
		/// </summary>
		public BrowserItemInfo Clone()
		{
			BrowserItemInfo info = new BrowserItemInfo();
			info.Name = this.Name;
			info.RefixDate = this.RefixDate;
			info.PropertyId = this.PropertyId;
			info.IsFolderInfo = this.IsFolderInfo;
			info.IsCurrentFolder = this.IsCurrentFolder;
			info.ProjectThumb = this.ProjectThumb;
			return info;
		}
	}

	public sealed class BrowserItemInfoCollection: ObservableCollection<BrowserItemInfo>
	{
		public BrowserItemInfoCollection()
		{

		}

		public void Initialize()
		{

		}



		/// <summary>
		/// Removes only the first entry whose PropertyId matches and returns at once, so the index
		/// loop never continues past a removal; with no match the collection is unchanged.
		/// </summary>
		public void DeleteInfo(int id)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].PropertyId == id)
				{
					this.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Returns the first entry with a matching PropertyId, or null when none matches.
		/// </summary>
		public BrowserItemInfo FindInfo(int id)
		{
			foreach (BrowserItemInfo mem in this)
			{
				if (mem.PropertyId == id)
				{
					return mem;
				}
			}
			return null;
		}

	}
}
