/*
 * Creates or copies a product output property in the shared data pool, passing -1 as the second
 * id. Copy returns only the new copy's PropertyId.
 */
using DataPool;
using DataPool.Common;
using DataPool.Product.Common;

namespace GalvaVan.Queries
{
    public class ProductOutput
    {
        public static ProductOutputProperty Create()
        {

            return DataPool.DataPool.Instance.ProductOutputProperties.AddProperty(-1);
        }

        public static int Copy(int sourceid)
        {
            return DataPool.DataPool.Instance.ProductOutputProperties.CopyProperty(sourceid, -1).PropertyId;
        }
    }
}
