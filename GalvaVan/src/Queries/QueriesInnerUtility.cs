/*
 * Deletes a property and the items it lists. The list-valued property named by propertyName is
 * read by reflection, and each id goes to a public static Delete on T3. The owner is removed last.
 */
using System.Collections.Generic;
using DataPool.Common;
using System.Reflection;

namespace GalvaVan.Queries
{
    class QueriesInnerUtility
    {
        public static void Delete<T1, T2, T3>(int id, string propertyName, T2 properties) where T1 : IRWorksProperty, new() where T2 : TorvaTroProperties<T1>
        {
            var property = properties.FindProperty(id);
            var pinfo = typeof(T1).GetProperty(propertyName);
            // If T1 has no property of that name, only the owner is deleted.
            if (pinfo != null)
            {
                var tp = typeof(T3);
                var rl = (List<int>)pinfo.GetValue(property, null);
                foreach (int rid in rl) tp.InvokeMember("Delete", BindingFlags.InvokeMethod, null, null, new object[] { rid });
            }
            properties.DeleteProperty(id);
        }

    }
}
