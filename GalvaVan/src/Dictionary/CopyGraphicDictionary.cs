/*
 * Maps each graphic type name to a routine that copies that graphic in the data pool. Every
 * routine passes two tables to the same generic Queries.Graphic.Copy, together with the source id.
 * The first is the shared vector property table and the second is that type's own table. The
 * routine returns the id that Copy gives back. The seven entries differ only in their type
 * arguments and the second table. Callers reach them through the single instance, which is built
 * once when the class is first used.
 */
using DataPool;
using DataPool.Graphic.ImageGraphic;
using DataPool.Graphic.VectorGraphic;
using System;
using System.Collections.Generic;

namespace GalvaVan.Dictionary {
    /// <summary>
    /// Maps a graphic type name to a function that copies the graphic's property entries in the
    /// data pool and returns the id of the copy.
    /// </summary>
    public class CopyGraphicDictionary : Dictionary<string, Func<int, int>> {
        public static CopyGraphicDictionary Instance {
            get { return singleton; }
        }

        #region Field
        /// <summary>
        /// Declaring the field after Instance does no harm. The getter only runs once static
        /// initialization has set this field.
        /// </summary>
        private static CopyGraphicDictionary singleton = new CopyGraphicDictionary();
        #endregion

        /// <summary>
        /// Instance field initializers run before the constructor body, so each of these lambdas is
        /// set by the time the constructor adds it.
        /// </summary>
        private Func<int, int> copy_text = (id) => {
            // DataPool.DataPool.Instance is read inside the lambda, so the tables are fetched on
            // each call and not when the lambda is made.
            return Queries.Graphic.Copy<
                VectorGraphicProperty, VectorGraphicProperties,
                TextGraphicProperty, TextGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.TextGraphicProperties, id);
        };

        private Func<int, int> copy_rectangle = (id) => {
            return Queries.Graphic.Copy<
                VectorGraphicProperty, VectorGraphicProperties,
                RectangleGraphicProperty, RectangleGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.RectangleGraphicProperties, id);
        };

        /// <summary>
        /// Image properties come from DataPool.Graphic.ImageGraphic. The other kinds use the
        /// VectorGraphic namespace, but all share the vector table as the first part.
        /// </summary>
        private Func<int, int> copy_image = (id) => {
            return Queries.Graphic.Copy<
                VectorGraphicProperty, VectorGraphicProperties,
                ImageGraphicProperty, ImageGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.ImageGraphicProperties, id);
        };

        /// <summary>
        /// copy_ellispe copies through EllipseGraphicProperties.
        /// </summary>
        private Func<int, int> copy_ellispe = (id) => {
            return Queries.Graphic.Copy<
                VectorGraphicProperty, VectorGraphicProperties,
                EllipseGraphicProperty, EllipseGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.EllipseGraphicProperties, id);
        };

        private Func<int, int> copy_polygon = (id) => {
            return Queries.Graphic.Copy<
                VectorGraphicProperty, VectorGraphicProperties,
                PolygonGraphicProperty, PolygonGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.PolygonGraphicProperties, id);
        };

        private Func<int, int> copy_star = (id) => {
            return Queries.Graphic.Copy<
                VectorGraphicProperty, VectorGraphicProperties,
                StarGraphicProperty, StarGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.StarGraphicProperties, id);
        };

        private Func<int, int> copy_curve = (id) => {
            return Queries.Graphic.Copy<
                VectorGraphicProperty, VectorGraphicProperties,
                CurveGraphicProperty, CurveGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.CurveGraphicProperties, id);
        };

        /// <summary>
        /// The keys are the graphic type names, the same as in CreateGraphicDictionary.
        /// </summary>
        private CopyGraphicDictionary()
            : base() {
            // The keys are exact, case-sensitive strings. Reading a name that is not listed
            // through the indexer throws KeyNotFoundException, and TryGetValue avoids that.
            this.Add("TextGraphic", copy_text);
            this.Add("RectangleGraphic", copy_rectangle);
            this.Add("ImageGraphic", copy_image);
            this.Add("EllipseGraphic", copy_ellispe);
            this.Add("PolygonGraphic", copy_polygon);
            this.Add("StarGraphic", copy_star);
            // Add throws if a name appears twice, so each of the seven keys must be unique for
            // construction to succeed.
            this.Add("CurveGraphic", copy_curve);
        }
    }
}
