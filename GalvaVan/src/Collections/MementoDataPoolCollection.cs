/*
 * Holds snapshots of DataPool objects, each matched to the DataPool property that has the same
 * name as the object's type. SetMemnto(source) fills the list with copies made by that property's
 * current value through CopyProperties. Memento later writes each stored object back by calling
 * MergeProperties on the matching property value. Items with no matching property or method are
 * skipped silently.
 */
using System;
using System.Collections.Generic;
using DataPool;
using System.Reflection;
namespace GalvaVan.Collections
{
    public class MementoDataPoolCollection : List<Object>
    {
        public void Memento()
        {
            foreach (Object item in this)
            {
                // An item of type Foo is paired with DataPool.Instance.Foo.
                PropertyInfo pty = typeof(DataPool.DataPool).GetProperty(item.GetType().Name);
                MethodInfo mif = item.GetType().GetMethod("MergeProperties");
                if (pty != null && mif != null)
                {
                    Object[] m = { item };
                    // The method comes from the item's type but is invoked on the pool's value, so
                    // that value must be of the item's type or a subtype of it.
                    mif.Invoke(pty.GetValue(DataPool.DataPool.Instance, null), m);
                }
            }
        }

        /// <summary>
        /// Objects are added as they are, without copying.
        /// </summary>
        public void SetMemnto(params Object[] objects)
        {
            foreach (Object o in objects)
            {
                Add(o);
            }
        }

        public void SetMemnto(MementoDataPoolCollection source)
        {
            foreach (Object item in source)
            {
                PropertyInfo pty = typeof(DataPool.DataPool).GetProperty(item.GetType().Name);
                MethodInfo mif = item.GetType().GetMethod("CopyProperties");
                if (pty != null && mif != null)
                {
                    // The source item only selects the property and method. The copy is taken from
                    // the pool's current value, not from the source item.
                    Add(mif.Invoke(pty.GetValue(DataPool.DataPool.Instance, null), null));
                }
            }
        }
    }
}
