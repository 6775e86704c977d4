/*
 * Creates, copies, finds and deletes project records in the shared data pool singleton. A project
 * holds a list of product ids and one design id. Creating or copying a project therefore also
 * creates or copies its product and its design. Deleting one removes its design and then hands the
 * record, with its Products list name, to a generic delete helper.
 */
using DataPool;
using DataPool.Common;
using DataPool.Product;
using DataPool.Project;
using GalvaVan.Common;
using GalvaVan.Queries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalvaVan.Queries
{
    public class Project
    {
        public static ProjectProperty Create()
        {
            ProjectProperty prop = DataPool.DataPool.Instance.ProjectProperties.AddProperty(-1);
            // A null from the pool is returned straight away, before any product or design is
            // made.
            if (prop == null) return null;

            prop.Name = "Project " + prop.PropertyId.ToString();
            prop.RefixDate = DateTime.Now;
            prop.Products.Add(Product.Create().PropertyId);
            // A fresh data pool holds no spec for device 1, so the design then gets the print (0)
            // and cut (2) layers of the print & cut device.
            List<int> outputTypes = Utilities.DeviceCapability.Decode(new List<int> { 1 }) ?? new List<int> { 0, 2 };
            prop.Design = Design.Create(prop.PropertyId, FixedLayer.Create(outputTypes)).PropertyId;
            return prop;
        }
        public static ProjectProperty Copy(ProjectProperty source)
        {
            ProjectProperty prop = DataPool.DataPool.Instance.ProjectProperties.CopyProperty( source.PropertyId, -1 );
            if (prop == null) return null;

            // The candidate name joins the localized CopyName string and the copy's own name with
            // a space. ProofreadProjectName also receives the source id and the copy's current
            // name.
            prop.Name = ProjectFolder.ProofreadProjectName( source.PropertyId, new StringTableHolder("ProjectQuery").Where(x => x.Key == "CopyName").First().Value + " " + prop.Name, prop.Name );
            prop.RefixDate = DateTime.Now;
            // Only the source's first product is copied, under a new product id; First throws when
            // the source has no products.
            var id = Product.Copy(source.Products.First(), -1).PropertyId;
            prop.Products.Clear();
            prop.Products.Add(id);
            prop.Design = Design.Copy( source.PropertyId, prop.PropertyId ).PropertyId;
            return prop;
        }
        public static ProjectProperty Find(int id)
        {
            return DataPool.DataPool.Instance.ProjectProperties.FindProperty(id);
        }
        public static void Delete(int id)
        {
            // The design goes first because its id is read from the project record that the next
            // step deletes.
            Design.Delete( DataPool.DataPool.Instance.ProjectProperties.FindProperty( id ).Design );
            QueriesInnerUtility.Delete<ProjectProperty, ProjectProperties, Product>(id, "Products", DataPool.DataPool.Instance.ProjectProperties);
        }
        public static ProjectProperty FindFromDesign(int designId)
        {
            // First throws when no project refers to this design id.
            return DataPool.DataPool.Instance.ProjectProperties.Where(x => x.Design == designId).First();
        }
    }
}
