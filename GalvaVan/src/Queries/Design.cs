/*
 * Static queries over the shared DataPool for designs: creating, copying, deleting and updating
 * design properties, and gathering the graphics a design contains. Get uses DesignObjectIds to
 * walk the chain from design to fixed layers, flexible layers, groups and graphic ids. It then
 * joins each id with its generic, vector and type-specific property into nested StockQuery pairs.
 * These LINQ queries are deferred, so they read the pool as it is when they are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DataPool;

using GalvaVan.Common;
using GalvaVan.Utilities;
using GalvaVan.ViewModel;

using DataPool.Project;
using DataPool.Graphic.VectorGraphic;
using DataPool.Graphic.ImageGraphic;


namespace GalvaVan.Queries
{
    public class Design
    {
        /// <summary>
        /// Nothing checks that the given layer ids exist, and ids with no match are simply skipped
        /// later by the joins in DesignObjectIds.
        /// </summary>
        public static DesignProperty Create(int id, List<int> fixedlayer)
        {
            var design_property = DataPool.DataPool.Instance.DesignProperties.AddProperty(id);
            design_property.Layers = fixedlayer;
            return design_property;
        }

        /// <summary>
        /// Each result has the shape head = (head = (id, GraphicProperty), tail =
        /// VectorGraphicProperty) and tail = (id, type-specific property). Null is returned, not an
        /// empty sequence, when nothing matches.
        /// </summary>
        public static IEnumerable<StockQuery> Get(int property_id)
        {
            var r_t = from x in DataPool.DataPool.Instance.RectangleGraphicProperties
                      select new StockQuery { head = x.PropertyId, tail = x };
            var e_t = from x in DataPool.DataPool.Instance.EllipseGraphicProperties
                      select new StockQuery { head = x.PropertyId, tail = x };
            var p_t = from x in DataPool.DataPool.Instance.PolygonGraphicProperties
                      select new StockQuery { head = x.PropertyId, tail = x };
            var s_t = from x in DataPool.DataPool.Instance.StarGraphicProperties
                      select new StockQuery { head = x.PropertyId, tail = x };
            var c_t = from x in DataPool.DataPool.Instance.CurveGraphicProperties
                      select new StockQuery { head = x.PropertyId, tail = x };
            var i_t = from x in DataPool.DataPool.Instance.ImageGraphicProperties
                      select new StockQuery { head = x.PropertyId, tail = x };
            var t_t = from x in DataPool.DataPool.Instance.TextGraphicProperties
                      select new StockQuery { head = x.PropertyId, tail = x };

            // The seven property kinds are combined into one table keyed by head, so a graphic of
            // any type can be joined by its id.
            var list_table = r_t.Union(e_t).Union(p_t).Union(s_t).Union(c_t).Union(i_t).Union(t_t);


            var design_id_list = DesignObjectIds(property_id);

            if (design_id_list == null) return null;

            // An id with no GraphicProperties entry drops out at this step.
            var q = from id in design_id_list
                    from g in DataPool.DataPool.Instance.GraphicProperties
                    where g.PropertyId == id
                    select new StockQuery { head = id, tail = g };

            // Only graphics that also have a VectorGraphicProperties entry survive, and this
            // includes image and text graphics.
            var o = from gr in q
                    from v in DataPool.DataPool.Instance.VectorGraphicProperties
                    where v.PropertyId == (int)gr.head
                    select new StockQuery { head = gr, tail = v };

            // The outer head is itself a StockQuery, so the id is read one level down before it is
            // compared with the table's key.
            var merge_t = from ve in o
                          from r in list_table
                          where (int)r.head == (int)(ve.head as StockQuery).head
                          select new StockQuery { head = ve, tail = r };

            // Count() runs the whole join once, and the caller's enumeration runs it again.
            if (merge_t.Count() == 0) return null;

            return merge_t;
        }

        private static IEnumerable<int> DesignObjectIds(int property_id)
        {

            // For example, design 1 with Layers [10], fixed layer 10 with FlexibleLayers [20],
            // flexible layer 20 with Groups [30], and group 30 with Graphics [100, 101] yields 100
            // and 101.
            var id_list = from d in DataPool.DataPool.Instance.DesignProperties
                          where d.PropertyId == property_id
                          from li in d.Layers
                          from fixl in DataPool.DataPool.Instance.FixedLayerProperties
                          where fixl.PropertyId == li
                          from fix in fixl.FlexibleLayers
                          from flexl in DataPool.DataPool.Instance.FlexibleLayerProperties
                          where flexl.PropertyId == fix
                          from gi in flexl.Groups
                          from x in DataPool.DataPool.Instance.GroupProperties
                          where x.PropertyId == gi
                          from gp in x.Graphics
                          select gp;
            // An empty chain gives null, which makes Get return null too.
            if (id_list.Count() == 0) return null;

            return id_list;

        }

        public static DesignProperty Copy(int id, int newId)
        {
            // First the design is duplicated under newId, and then its layer list is remapped so
            // that it points at fresh copies of its fixed layers.
            var designProperty = DataPool.DataPool.Instance.DesignProperties.CopyProperty(id, newId);
            var dic = new Dictionary<int, int>();
            foreach (var layerId in designProperty.Layers)
            {
                // FixedLayer.Copy returns the new layer id, which is stored under the old one. If
                // a layer id is listed twice, Dictionary.Add throws ArgumentException.
                dic.Add(layerId, FixedLayer.Copy(layerId));

            }
            // SwapUtility.List receives the layer list and the old-to-new map, and its result
            // becomes the design's Layers.
            designProperty.Layers = SwapUtility.List(designProperty.Layers, dic);
            return designProperty;
        }

        public static void SendDesignArea(int designId, int areaId, System.Windows.Size size)
        {
            var p = DataPool.DataPool.Instance.DesignProperties.FindProperty(designId);
            // An unknown design id is ignored without error, and nothing is updated.
            if (p == null) return;
            p.DesignAreaSize = size;
            p.DesignAreaID = areaId;
        }

        public static void Delete(int id)
        {
            // The helper receives the id, the name of the Layers member, FixedLayer as a type
            // argument and the design collection.
            QueriesInnerUtility.Delete<DesignProperty, DesignProperties, FixedLayer>(id, "Layers", DataPool.DataPool.Instance.DesignProperties);
        }
    }
}
