/*
 * Base list for the property collections, keyed by each item's PropertyId. AddProperty and
 * CopyProperty create items, and an id of -1 requests a random id in 0..65535 that is absent from
 * this list. FindProperty and DeleteProperty act on the first match. CopyProperties and
 * MergeProperties throw unless a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DataPool.Common
{
	/// <summary>
	/// x.propertyId: 図形の一意なID
	/// </summary>
	public abstract class TorvaTroProperties<Type> : List<Type> where Type : IRWorksProperty, new()
	{
		/// <summary>
		/// Static, so one seed is shared by all collections of the same element type; each call
		/// increments it so successive Random instances differ.
		/// </summary>
		private static int seed = (int)(DateTime.Now.Ticks & 0x7fffffff);
		private int MakePropertyId()
		{
			Random rnd = new Random(seed);
			seed++;
			return rnd.Next() & 0xffff;
		}
		private int MakeUniquePropertyId()
		{
			while (true) {
				int id = MakePropertyId();
				if (this.Where(x => x.PropertyId == id).Count() == 0) {
					return id;
				}
			}
		}
		public Type AddProperty(int id)
		{
			Type property = new Type();
			// Any id other than -1 is used as given, without checking whether it is already
			// present.
			if (id == -1) {
				id = MakeUniquePropertyId();
			}
			property.PropertyId = id;
			this.Add(property);
			return property;
		}
		public Type CopyProperty(int sourceId, int id)
		{
			var props = this.Where(x => x.PropertyId == sourceId);
			if (props.Count() <= 0) {
				return default(Type);
			}
			var prop = props.ElementAt(0);
			Type destProp = (Type)prop.Clone();
			if (id == -1) {
				id = MakeUniquePropertyId();
			}
			destProp.PropertyId = id;
			this.Add(destProp);
			return destProp;
		}
		public void DeleteProperty(int id)
		{
			for (int i = 0; i < Count; i++) {
				if (this[i].PropertyId == id) {
					this.RemoveAt(i);
					break;
				}
			}
		}
		public Type FindProperty(int id)
		{
			var props = this.Where(x => x.PropertyId == id);
			if (props.Count() <= 0) {
				return default(Type);
			}
			return props.ElementAt(0);
		}
		public virtual TorvaTroProperties<Type> CopyProperties()
		{
			throw new NotSupportedException();
		}
		public virtual void MergeProperties(TorvaTroProperties<Type> source)
		{
			throw new NotSupportedException();
		}
	}
}
