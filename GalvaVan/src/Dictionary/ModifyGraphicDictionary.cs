/*
 * Takes an XML element that describes a graphic, keyed by its type name, and reshapes the matching
 * property object in the shared DataPool collections, found by the element's PropertyId. The text
 * and curve handlers rebuild their child lists with fresh default entries, one per matching child
 * element, and every handler but the image one then applies colors through modify_color.
 * modify_color replaces edge, fill and gradation lists with single values parsed from the element
 * and skips any section that is absent. Callers index the one shared instance by type name and
 * invoke the returned action.
 */
using DataPool;
using DataPool.Graphic.VectorGraphic;
using GalvaVan.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace GalvaVan.Dictionary
{
    public class ModifyGraphicDictionary : Dictionary<string, Action<XElement>>
    {
        public static ModifyGraphicDictionary Instance
        {
            get
            {
                return singleton;
            }
        }
        /// <summary>
        /// Created once when the type initializes, so every caller shares the same handler table.
        /// </summary>
        private static ModifyGraphicDictionary singleton = new ModifyGraphicDictionary();        
        
        #region 
        /// <summary>
        /// Only counts of child elements are used, not their contents: three AnchorPoints under the
        /// first Curves element give one curve with three default anchors. A Curves child is
        /// required, and First() below throws when no text property has the PropertyId.
        /// </summary>
        private Action<XElement> modify_text = element =>
        {
            CurveProperty cu = new CurveProperty();
            cu.AnchorPoints.Clear();
            for (int i = 0; i < element.Element("Curves").Elements("AnchorPoints").Count(); i++)
            {
                cu.AnchorPoints.Add(new CurveAnchorProperty());
            }

            // The query is deferred, so each First() call re-runs the search and re-parses
            // PropertyId, reaching the same first match each time.
            var li = DataPool.DataPool.Instance.TextGraphicProperties.Where(x => x.PropertyId == element.XParserInt("PropertyId"));
            li.First().Curves.Clear();
            li.First().Curves.Add(cu);

            li.First().TextLines.Clear();
            for (int i = 0; i < element.Elements("TextLines").Count(); i++)
            {
                TextLineProperty text_line = new TextLineProperty();
                li.First().TextLines.Add(text_line);
            }

            li.First().TextCharacters.Clear();
            for (int i = 0; i < element.Elements("TextCharacters").Count(); i++)
            {
                li.First().TextCharacters.Add(new TextCharProperty());
            }
            // Colors are applied after the structural lists are reset, so the color step works on
            // the rebuilt property.
            modify_color(element, element.XParserInt("PropertyId"));
        };

        private Action<XElement> modify_rectangle = element =>
        {
            modify_color(element, element.XParserInt("PropertyId"));
        };

        private Action<XElement> modify_image = element =>
        {

        };

        private Action<XElement> modify_ellispe = element =>
        {
            modify_color(element, element.XParserInt("PropertyId"));
        };

        private Action<XElement> modify_polygon = element =>
        {
            modify_color(element, element.XParserInt("PropertyId"));
        };

        private Action<XElement> modify_star = element =>
        {
            modify_color(element, element.XParserInt("PropertyId"));
        };

        private Action<XElement> modify_curve = element =>
        {
            // Unlike the text handler, this builds one CurveProperty per Curves child rather than
            // reading only the first.
            var curve_ps = DataPool.DataPool.Instance.CurveGraphicProperties.Where(x => x.PropertyId == element.XParserInt("PropertyId"));
            var curves = element.Elements("Curves");

            curve_ps.First().Curves.Clear();

            foreach (var curve in curves)
            {
                CurveProperty curve_p = new CurveProperty();

                for (int i = 0; i < curve.Elements("AnchorPoints").Count(); i++)
                {
                    curve_p.AnchorPoints.Add(new CurveAnchorProperty());
                }
                // Curves are added in document order, each with as many default anchors as its
                // AnchorPoints children.
                curve_ps.First().Curves.Add(curve_p);
            }
            modify_color(element, element.XParserInt("PropertyId"));
        };

        
        #endregion

        /// <summary>
        /// Keys must match the graphic type names callers look up; Add throws on a duplicate key.
        /// </summary>
        private ModifyGraphicDictionary()
        {
            this.Add("TextGraphic", modify_text);
            this.Add("RectangleGraphic", modify_rectangle);
            this.Add("ImageGraphic", modify_image);
            this.Add("EllipseGraphic", modify_ellispe);
            this.Add("PolygonGraphic", modify_polygon);
            this.Add("StarGraphic", modify_star);
            this.Add("CurveGraphic", modify_curve);
        }

        private static void modify_color(XElement element, int id)
        {
            // The search covers VectorGraphicProperties, and a missing id returns quietly instead
            // of throwing like the First() calls in the handlers.
            var graphs = DataPool.DataPool.Instance.VectorGraphicProperties.Where(x => x.PropertyId == id);
            var graph = graphs.FirstOrDefault();
            if (graph == null)
            {
                return;
            }
            var e_element = element.Element("EdgeColors");
            if (e_element != null)
            {
                Color e_color = e_element.XParserColor("Color");
                int e_type = e_element.XParserInt("SpotColorType");
                string e_name = e_element.XParserString("SpotColorName");
                // Each section present in the XML replaces the list with exactly one entry, while
                // a missing section leaves the existing entries untouched.
                graph.EdgeColors.Clear();
                graph.EdgeColors.Add(new SolidColor(e_color, e_type, e_name));
            }
            var s_element = element.Element("SolidFillColors");
            if (s_element != null)
            {
                Color s_color = s_element.XParserColor("Color");
                int s_type = s_element.XParserInt("SpotColorType");
                string s_name = s_element.XParserString("SpotColorName");
                graph.SolidFillColors.Clear();
                graph.SolidFillColors.Add(new SolidColor(s_color, s_type, s_name));
            }
            var g_element = element.Element("Gradations");
            if (g_element != null)
            {
                bool g_linear = g_element.XParserBool("IsLinear");
                Point s_point = g_element.XParserPoint("StartPoint");
                Point e_point = g_element.XParserPoint("EndPoint");
                Point highlight = g_element.XParserPoint("Highlight");
                var stops = g_element.Elements("ColorStops");
                List<ColorStop> color_stops = new List<ColorStop>();
                // Stops keep document order, so two ColorStops children yield a two-stop
                // gradation.
                foreach (var stop in stops)
                {
                    Color stop_color = stop.XParserColor("Color");
                    double stop_offset = stop.XParserDouble("Offset");
                    color_stops.Add(new ColorStop(stop_color, stop_offset));
                }
                graph.Gradations.Clear();
                graph.Gradations.Add(new Gradation(g_linear, s_point, e_point, highlight, color_stops));
            }
        }
    }
}
