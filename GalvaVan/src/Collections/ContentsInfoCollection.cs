/*
 * Describes one content entry: its kind, its name, its entity and thumbnail paths, and a user
 * flag. The collection type is an observable list of these entries, so bound views update when
 * entries are added or removed.
 */
using System;
using System.Collections.ObjectModel;


namespace GalvaVan.Collections
{
    public class ContentsInfo
    {
        /// <summary>
        /// Defaults to a clipart entry with empty strings, so none of the string properties is null
        /// after construction.
        /// </summary>
        public ContentsInfo()
        {
            this.Type = ContentsTypeEnum.Clipart;
            this.Name = "";
            this.EntityPath = "";
            this.ThumbnailPath = "";
            this.IsUsers = false;
        }

        public ContentsTypeEnum Type
        {
            get;
            set;
        }

        public String Name
        {
            get;
            set;
        }

        public String EntityPath
        {
            get;
            set;
        }

        public String ThumbnailPath
        {
            get;
            set;
        }

        public Boolean IsUsers
        {
            get;
            set;
        }
    }

    public sealed class ContentsInfoCollection : ObservableCollection<ContentsInfo>
    {
        public ContentsInfoCollection()
        {
            
        }
    }
}
