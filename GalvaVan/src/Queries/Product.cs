using System.Collections.Generic;
using DataPool;
using GalvaVan.Utilities;
using DataPool.Product.Common;
using DataPool.Device.Common;
using DataPool.Process;

namespace GalvaVan.Queries
{
    /// <summary>
    /// 製品クラス.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// 製品を生成するメソッド.
        /// </summary>
        /// <returns>新規生成された製品.</returns>
        public static ProductProperty Create()
        {
            // Passing -1 to AddProperty; a process is then created for each default device.
            ProductProperty product = DataPool.DataPool.Instance.ProductProperties.AddProperty(-1);
            
            foreach (DeviceProperty device in DataPool.DataPool.Instance.DeviceProperties)
            {
                if (device.IsDefaultDevice)
                {
                    ProcessProperty process = Process.Create();
                    process.DeviceId = device.PropertyId;
                    product.Processes.Add(process.PropertyId);
                }
            }
            // No device is registered in a fresh data pool, yet output reads the first process of
            // the product, so the product keeps one process of its own.
            if (product.Processes.Count == 0)
            {
                product.Processes.Add(Process.Create().PropertyId);
            }

            return product;
        }

        /// <summary>
        /// 製品を複製するメソッド.
        /// </summary>
        /// <param name="id">複製元の製品ID.</param>
        /// <param name="newId">複製先の製品ID.</param>
        /// <returns>複製された製品.</returns>
        public static ProductProperty Copy(int id, int newId)
        {
            ProductProperty product = DataPool.DataPool.Instance.ProductProperties.CopyProperty(id, newId);
            Dictionary<int, int> dict = new Dictionary<int, int>();

            // Each process is copied so the new product does not share process records with the
            // source; the map goes from old ID to new ID.
            foreach (var process in product.Processes)
            {
                dict.Add(process, Process.Copy(process));
            }
            // Replaces the old process IDs with their copies, keeping their order.
            product.Processes = SwapUtility.List<int>(product.Processes, dict);

            return product;
        }

        /// <summary>
        /// 当該製品を削除する.
        /// </summary>
        /// <param name="id">製品ID.</param>
        public static void Delete(int id)
        {
            // Deletes the product together with the processes listed in its "Processes" member.
            QueriesInnerUtility.Delete<ProductProperty, ProductProperties, Process>(id, "Processes", DataPool.DataPool.Instance.ProductProperties);
        }
    }
}
