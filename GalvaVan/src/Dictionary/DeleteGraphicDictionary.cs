/*
 * Maps each graphic type name to a routine that deletes that graphic's rows from the data pool.
 * Each routine first removes the id from the shared vector property table and then from its type's
 * own table. Seven types are registered, and a key must match exactly to be found.
 */
using DataPool;
using System;
using System.Collections.Generic;

namespace GalvaVan.Dictionary {
    /// <summary>
    /// Maps a graphic type name to an action that removes the graphic's vector and type-specific
    /// property entries from the data pool; the shared graphic entry is left to the caller.
    /// </summary>
    public class DeleteGraphicDictionary : Dictionary<string, Action<int>> {
        public static DeleteGraphicDictionary Instance {
            get { return singleton; }
        }

        #region Field
        private static DeleteGraphicDictionary singleton = new DeleteGraphicDictionary();
        #endregion

        private Action<int> delete_text = (id) => {
            // One id keys both tables, so the same value removes both the common and the
            // type-specific part.
            DataPool.DataPool.Instance.VectorGraphicProperties.DeleteProperty(id);
            DataPool.DataPool.Instance.TextGraphicProperties.DeleteProperty(id);
        };

        private Action<int> delete_rectangle = (id) => {
            DataPool.DataPool.Instance.VectorGraphicProperties.DeleteProperty(id);
            DataPool.DataPool.Instance.RectangleGraphicProperties.DeleteProperty(id);
        };

        /// <summary>
        /// Image rows live in their own table, but the vector row is removed as for every other
        /// kind.
        /// </summary>
        private Action<int> delete_image = (id) => {
            DataPool.DataPool.Instance.VectorGraphicProperties.DeleteProperty(id);
            DataPool.DataPool.Instance.ImageGraphicProperties.DeleteProperty(id);
        };

        /// <summary>
        /// delete_ellispe clears the EllipseGraphicProperties row.
        /// </summary>
        private Action<int> delete_ellispe = (id) => {
            DataPool.DataPool.Instance.VectorGraphicProperties.DeleteProperty(id);
            DataPool.DataPool.Instance.EllipseGraphicProperties.DeleteProperty(id);
        };

        private Action<int> delete_polygon = (id) => {
            DataPool.DataPool.Instance.VectorGraphicProperties.DeleteProperty(id);
            DataPool.DataPool.Instance.PolygonGraphicProperties.DeleteProperty(id);
        };

        private Action<int> delete_star = (id) => {
            DataPool.DataPool.Instance.VectorGraphicProperties.DeleteProperty(id);
            DataPool.DataPool.Instance.StarGraphicProperties.DeleteProperty(id);
        };

        private Action<int> delete_curve = (id) => {
            DataPool.DataPool.Instance.VectorGraphicProperties.DeleteProperty(id);
            DataPool.DataPool.Instance.CurveGraphicProperties.DeleteProperty(id);
        };

        /// <summary>
        /// The keys are the graphic type names, the same as in CreateGraphicDictionary.
        /// </summary>
        private DeleteGraphicDictionary()
            : base() {
            // Looking up a name not added here through the indexer throws KeyNotFoundException. A
            // second Add of the same name would throw when the singleton is built.
            this.Add("TextGraphic", delete_text);
            this.Add("RectangleGraphic", delete_rectangle);
            this.Add("ImageGraphic", delete_image);
            this.Add("EllipseGraphic", delete_ellispe);
            this.Add("PolygonGraphic", delete_polygon);
            this.Add("StarGraphic", delete_star);
            this.Add("CurveGraphic", delete_curve);
        }
    }
}
