/*
 * Maps a graphic type name to a function that creates an empty graphic record in DataPool and
 * returns its property id. Each function calls Queries.Graphic.Create with the shared vector table
 * and the table for its own type. Each then adds empty child entries in the same counts as the XML
 * has. Last, most of them copy edge, fill and gradation colors from the XML through create_color.
 * The single shared instance is reached through Instance.
 */
using DataPool;
using DataPool.Graphic.ImageGraphic;
using DataPool.Graphic.VectorGraphic;
using GalvaVan.Queries;
using GalvaVan.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.Dictionary {
    /// <summary>
    /// Keys are XML element names such as "TextGraphic". Each value takes the graphic's XElement
    /// and returns the new property id.
    /// </summary>
    public class CreateGraphicDictionary : Dictionary<string, Func<XElement, int>> {
        public static CreateGraphicDictionary Instance {
            get { return singleton; }
        }

        #region Field
        /// <summary>
        /// Built once, when the type is first used, and shared by every caller.
        /// </summary>
        private static CreateGraphicDictionary singleton = new CreateGraphicDictionary();
        #endregion

        /// <summary>
        /// Only one curve is built, from the first Curves child, which must exist. It gets one
        /// empty anchor for each AnchorPoints element, so 4 AnchorPoints give 4 blank anchors.
        /// Their values are not read here.
        /// </summary>
        private Func<XElement, int> create_text = (element) => {
            int property_id = Queries.Graphic.Create<
                VectorGraphicProperty, VectorGraphicProperties,
                TextGraphicProperty, TextGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.TextGraphicProperties);

            var curve_property = new CurveProperty();
            int count;
            for (count = 0; count < element.Element("Curves").Elements("AnchorPoints").Count(); count++) {
                curve_property.AnchorPoints.Add(new CurveAnchorProperty());
            }
            // A deferred query. Each First() call runs it again to find the text record created
            // above.
            var text_prop = from x in DataPool.DataPool.Instance.TextGraphicProperties where x.PropertyId == property_id select x;
            text_prop.First().Curves.Add(curve_property);

            // Adds blank lines and characters in the same counts as the XML. With 2 TextLines and
            // 10 TextCharacters, the record gets 2 and 10 empty entries.
            for (int index = 0; index < element.Elements("TextLines").Count(); index++) {
                var line = new TextLineProperty();
                text_prop.First().TextLines.Add(line);
            }

            for (int index = 0; index < element.Elements("TextCharacters").Count(); index++) {
                text_prop.First().TextCharacters.Add(new TextCharProperty());
            }

            // Runs after the records exist, because create_color looks up the vector record by
            // this id.
            create_color(element, property_id);

            return property_id;
        };

        private Func<XElement, int> create_rectangle = (element) => {
            int property_id = Queries.Graphic.Create<
                VectorGraphicProperty, VectorGraphicProperties,
                RectangleGraphicProperty, RectangleGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.RectangleGraphicProperties);

            create_color(element, property_id);

            return property_id;
        };

        /// <summary>
        /// Unlike the other creators, this one applies no colors from the XML.
        /// </summary>
        private Func<XElement, int> create_image = (element) => {
            return Queries.Graphic.Create<
                VectorGraphicProperty, VectorGraphicProperties,
                ImageGraphicProperty, ImageGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.ImageGraphicProperties);
        };

        private Func<XElement, int> create_ellispe = (element) => {
            int property_id = Queries.Graphic.Create<
                VectorGraphicProperty, VectorGraphicProperties,
                EllipseGraphicProperty, EllipseGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.EllipseGraphicProperties);

            create_color(element, property_id);

            return property_id;
        };

        private Func<XElement, int> create_polygon = (element) => {
            int property_id = Queries.Graphic.Create<
                VectorGraphicProperty, VectorGraphicProperties,
                PolygonGraphicProperty, PolygonGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.PolygonGraphicProperties);

            create_color(element, property_id);

            return property_id;
        };

        private Func<XElement, int> create_star = (element) => {
            int property_id = Queries.Graphic.Create<
                VectorGraphicProperty, VectorGraphicProperties,
                StarGraphicProperty, StarGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.StarGraphicProperties);

            create_color(element, property_id);

            return property_id;
        };

        private Func<XElement, int> create_curve = (element) => {
            int property_id = Queries.Graphic.Create<
                VectorGraphicProperty, VectorGraphicProperties,
                CurveGraphicProperty, CurveGraphicProperties>(
                DataPool.DataPool.Instance.VectorGraphicProperties,
                DataPool.DataPool.Instance.CurveGraphicProperties);

            // One CurveProperty is added per Curves child, in document order. Each gets as many
            // empty anchors as that curve has AnchorPoints elements.
            var collection = from x in DataPool.DataPool.Instance.CurveGraphicProperties
                             where x.PropertyId == property_id
                             select x;

            foreach (var curve in element.Elements("Curves")) {
                var curve_property = new CurveProperty();
                int index;

                for (index = 0; index < curve.Elements("AnchorPoints").Count(); index++) {
                    curve_property.AnchorPoints.Add(new CurveAnchorProperty()); ;
                }
                collection.First().Curves.Add(curve_property);
            }

            create_color(element, property_id);

            return property_id;
        };

        /// <summary>
        /// Instance field initializers run before this body, so each delegate is already set when
        /// it is added. Add throws on a duplicate key.
        /// </summary>
        private CreateGraphicDictionary()
            : base() {
            this.Add("TextGraphic", create_text);
            this.Add("RectangleGraphic", create_rectangle);
            this.Add("ImageGraphic", create_image);
            this.Add("EllipseGraphic", create_ellispe);
            this.Add("PolygonGraphic", create_polygon);
            this.Add("StarGraphic", create_star);
            this.Add("CurveGraphic", create_curve);
        }

        /// <summary>
        /// Writes up to three color groups onto the vector record with this id. A group whose
        /// element is absent leaves the record's existing colors as they are.
        /// </summary>
        private static void create_color(XElement element, int id) {
            var properties = from x in DataPool.DataPool.Instance.VectorGraphicProperties
                             where x.PropertyId == id
                             select x;

            var graphic = properties.First();
            if (graphic == null) {
                return;
            }

            var edge_colors = element.Element("EdgeColors");
            if (edge_colors != null) {
                var color = XElementUtility.XParserColor(edge_colors, "Color");
                var property = XElementUtility.XParserInt(edge_colors, "SpotColorType");
                var name = XElementUtility.XParserString(edge_colors, "SpotColorName");
                // Clear comes before Add, so the record holds exactly one edge color from the XML.
                graphic.EdgeColors.Clear();
                graphic.EdgeColors.Add(new SolidColor(color, property, name));
            }

            var solid_fill_colors = element.Element("SolidFillColors");
            if (solid_fill_colors != null) {
                var color = XElementUtility.XParserColor(solid_fill_colors, "Color");
                var property = XElementUtility.XParserInt(solid_fill_colors, "SpotColorType");
                var name = XElementUtility.XParserString(solid_fill_colors, "SpotColorName");
                graphic.SolidFillColors.Clear();
                graphic.SolidFillColors.Add(new SolidColor(color, property, name));
            }

            var gradations = element.Element("Gradations");
            if (gradations != null) {
                var is_linear = XElementUtility.XParserBool(gradations, "IsLinear");
                var start_point = XElementUtility.XParserPoint(gradations, "StartPoint");
                var end_point = XElementUtility.XParserPoint(gradations, "EndPoint");
                var highlight = XElementUtility.XParserPoint(gradations, "Highlight");
                // Color stops keep document order, each pairing a color with its offset.
                var stops = from x in gradations.Elements("ColorStops") select x;
                List<ColorStop> collection = new List<ColorStop>();
                foreach (var stop in stops) {
                    var color = XElementUtility.XParserColor(stop, "Color");
                    var property = XElementUtility.XParserDouble(stop, "Offset");
                    collection.Add(new ColorStop(color, property));
                }

                // Any earlier gradation is replaced by a single one built from this element.
                graphic.Gradations.Clear();
                graphic.Gradations.Add(new Gradation(is_linear, start_point, end_point, highlight, collection));
            }

        }

    }
}
