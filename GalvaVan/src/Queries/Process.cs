/*
 * Creates, looks up, copies and deletes process property records in the shared DataPool instance,
 * keeping each process's layout, output profile and print-and-cut layout records in step with it.
 * The print-and-cut layout record is stored under the same id as the product layout record.
 * Create, Copy and Delete therefore all reach it through the process's LayoutPropertyId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataPool;
using DataPool.Product;
using DataPool.Product.Common;
using DataPool.Process;
using DataPool.Product.PrintAndCutProduct;

namespace GalvaVan.Queries
{
    public class Process
    {
        public static ProcessProperty Create()
        {
            ProcessProperty pro = DataPool.DataPool.Instance.ProcessProperties.AddProperty(-1);
            pro.LayoutPropertyId = ProductLayout.Create().PropertyId;
            pro.OutputProfileId = ProductOutput.Create().PropertyId;
            
            // The print-and-cut layout is added under the id of the layout that was just created,
            // which is why Delete later removes it by LayoutPropertyId.
            var printAndCutLayout = DataPool.DataPool.Instance.PrintAndCutLayoutProperties.AddProperty(pro.LayoutPropertyId);
            
            printAndCutLayout.PageIntervalID = 1;
            printAndCutLayout.InkModeID = 0;

            return pro;
        }

        public static IEnumerable<ProcessProperty> Get(int product_id)
        {
            // Picks the products with this id, flattens their Processes id lists and maps each id
            // to its matching process records. The query is deferred, so Count() runs it once and
            // the caller runs it again.
            IEnumerable<ProcessProperty> pro = DataPool.DataPool.Instance.ProductProperties.Where(x => x.PropertyId == product_id)
                .SelectMany(procids => procids.Processes)
                .SelectMany(ids =>  DataPool.DataPool.Instance.ProcessProperties.Where(proc => proc.PropertyId == ids));

            // When no product or no process matches, this returns null rather than an empty
            // sequence, so callers must check for null.
            if (pro.Count() == 0)
            {
                return null;
            }

            return pro;
        }


        public static int Copy(int sourceid)
        {
            var sourceobj = DataPool.DataPool.Instance.ProcessProperties.CopyProperty(sourceid, -1);
            // The source layout id is saved before the next line overwrites it. The print-and-cut
            // copy needs the old id as its source and the new layout id as its target.
            int sourcelayoutid = sourceobj.LayoutPropertyId;
            sourceobj.LayoutPropertyId = ProductLayout.Copy(sourceobj.LayoutPropertyId);
            sourceobj.OutputProfileId = ProductOutput.Copy(sourceobj.OutputProfileId);

            DataPool.DataPool.Instance.PrintAndCutLayoutProperties.CopyProperty(sourcelayoutid, sourceobj.LayoutPropertyId);
            return sourceobj.PropertyId;
        }


        public static void Delete(int id)
        {
            var product = DataPool.DataPool.Instance.ProcessProperties.FindProperty(id);
            DataPool.DataPool.Instance.ProductLayoutProperties.DeleteProperty(product.LayoutPropertyId);
            DataPool.DataPool.Instance.ProductOutputProperties.DeleteProperty(product.OutputProfileId);
            DataPool.DataPool.Instance.PrintAndCutLayoutProperties.DeleteProperty(product.LayoutPropertyId);
            // The linked layout, output and print-and-cut records are removed before the process
            // record whose ids pointed to them.
            DataPool.DataPool.Instance.ProcessProperties.DeleteProperty(id);
        }
    }
}
