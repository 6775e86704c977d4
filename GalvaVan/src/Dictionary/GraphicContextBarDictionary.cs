using GalvaVan.GraphicDesignContextBar;
using System;
using System.Collections.Generic;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// Maps a graphic type name (or the Group, Multi and AnchorPoints keys) to the context bar
    /// shown for it. Each lookup makes a fresh bar, so the state one selection leaves on a bar
    /// (hidden or disabled buttons) does not carry over to the next.
    /// </summary>
    public class GraphicContextBarDictionary
    {
        private static GraphicContextBarDictionary singleton = new GraphicContextBarDictionary();

        public static GraphicContextBarDictionary Instance
        {
            get { return singleton; }
        }

        /// <summary>
        /// Key of the bar for a selected group; it is the group element's GraphicTypeName.
        /// </summary>
        public readonly string Group = "Group";

        /// <summary>
        /// Key of the bar for several selected shapes.
        /// </summary>
        public readonly string Multi = "Multi";

        private readonly Dictionary<string, Func<GraphicContextBar>> _bars = new Dictionary<string, Func<GraphicContextBar>>();

        private GraphicContextBarDictionary()
        {
            _bars.Add("RectangleGraphic", () => new ObjectContextBar());
            _bars.Add("EllipseGraphic", () => new ObjectContextBar());
            _bars.Add("CurveGraphic", () => new ObjectContextBar());
            _bars.Add("StarGraphic", () => new StarContextBar());
            _bars.Add("PolygonGraphic", () => new PolygonContextBar());
            _bars.Add("ImageGraphic", () => new ImageContextBar());
            _bars.Add("TextGraphic", () => new TextContextBar());
            _bars.Add("AnchorPoints", () => new AnchorContextBar());
            _bars.Add(Group, () => new ObjectContextBar());
            _bars.Add(Multi, () => new MultiGraphicContextBar());
        }

        public bool ContainsKey(string key)
        {
            return key != null && _bars.ContainsKey(key);
        }

        public GraphicContextBar this[string key]
        {
            get { return _bars[key](); }
        }
    }
}
