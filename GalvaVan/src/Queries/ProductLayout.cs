/*
 * Static helpers over the shared DataPool product layout store: create an entry, copy one by id
 * and return only the copy's id, or set an entry's size.
 */
using DataPool;
using DataPool.Common;
using DataPool.Product.Common;
using System.Windows;

namespace GalvaVan.Queries
{
    public class ProductLayout
    {
        public static ProductLayoutProperty Create()
        {

            return DataPool.DataPool.Instance.ProductLayoutProperties.AddProperty(-1);
        }

        public static int Copy(int sourceid)
        {
            return DataPool.DataPool.Instance.ProductLayoutProperties.CopyProperty(sourceid, -1).PropertyId;
        }

        public static void SendDesignArea(int id, Size size)
        {


            ProductLayoutProperty property = DataPool.DataPool.Instance.ProductLayoutProperties.FindProperty(id);
            // An id with no matching property leaves everything unchanged.
            if (property == null)
                return;
            property.Size = size;
        }

    }
}
