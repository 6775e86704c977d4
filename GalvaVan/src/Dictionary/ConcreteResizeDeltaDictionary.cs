using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using GalvaVan.Graphic;
using GalvaVan.Utilities;

namespace GalvaVan.Dictionary
{
    /// <summary>
    /// What each kind of graphic does, by type name, while a resize handle is dragged; it gets the
    /// element, its size at drag start and the control.
    /// </summary>
    public class ConcreteResizeDeltaDictionary : Dictionary<string, Action<XElement, Size, Graphic.Graphic>>
    {
        public static ConcreteResizeDeltaDictionary Instance
        {
            get { return singleton; }
        }

        /// <summary>
        /// CharWidth and CharHeight of the text being resized, as they were at drag start.
        /// </summary>
        public static XElement MementoElements { get; set; }

        /// <summary>
        /// The move thumb's outline follows the new size.
        /// </summary>
        internal static Action<XElement, Size, Graphic.Graphic> refresh_outline = (xml, orgSize, graphic) =>
        {
            graphic.GenerateGraphicRender();
            if (graphic.MoveThumb != null)
                graphic.MoveThumb.InvalidateVisual();
        };

        /// <summary>
        /// A text set on no curve scales its characters with its box.
        /// </summary>
        internal static Action<XElement, Size, Graphic.Graphic> resize_text = (xml, orgSize, graphic) =>
        {
            if (XElementUtility.XParserInt(xml, "FitCurveState") == DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE && MementoElements != null)
            {
                Size memento = new Size(XElementUtility.XParserDouble(MementoElements, "CharWidth"),
                                        XElementUtility.XParserDouble(MementoElements, "CharHeight"));
                TextGraphicUtility.ResizeFitNone(xml, orgSize, memento, XElementUtility.GetXElementWidthHeight(xml));
            }
            refresh_outline(xml, orgSize, graphic);
        };

        // Declared after the actions above: static fields are set in textual order.
        private static ConcreteResizeDeltaDictionary singleton = new ConcreteResizeDeltaDictionary();

        private ConcreteResizeDeltaDictionary()
        {
            this.Add(RectangleGraphic.TypeName, refresh_outline);
            this.Add(EllipseGraphic.TypeName, refresh_outline);
            this.Add(StarGraphic.TypeName, refresh_outline);
            this.Add(PolygonGraphic.TypeName, refresh_outline);
            this.Add(CurveGraphic.TypeName, refresh_outline);
            this.Add(ImageGraphic.TypeName, refresh_outline);
            this.Add(TextGraphic.TypeName, resize_text);
        }
    }

    /// <summary>
    /// What each kind of graphic does, by type name, when a resize drag ends.
    /// </summary>
    public class ConcreteResizeCompletDictionary : Dictionary<string, Action<XElement, Size, Graphic.Graphic>>
    {
        private static ConcreteResizeCompletDictionary singleton = new ConcreteResizeCompletDictionary();

        public static ConcreteResizeCompletDictionary Instance
        {
            get { return singleton; }
        }

        /// <summary>
        /// The scaled path is written back into the curve's anchors.
        /// </summary>
        private Action<XElement, Size, Graphic.Graphic> complete_curve = (xml, orgSize, graphic) =>
        {
            (graphic as CurveGraphic).CreateRenderedXElement();
            ConcreteResizeDeltaDictionary.refresh_outline(xml, orgSize, graphic);
        };

        /// <summary>
        /// A text on a curve gets its curve's anchors scaled to the new box; any other text its
        /// characters.
        /// </summary>
        private Action<XElement, Size, Graphic.Graphic> complete_text = (xml, orgSize, graphic) =>
        {
            if (XElementUtility.XParserInt(xml, "FitCurveState") != DataPool.Graphic.VectorGraphic.TextGraphicProperty.FIT_NONE)
            {
                TextGraphicUtility.ResizeFitCurve(xml, orgSize);
                var text = graphic as TextGraphic;
                text.target.InvalidatePathFigure = !text.target.InvalidatePathFigure;
                if (text.adorner != null)
                    text.adorner.InvalidateVisual();
                ConcreteResizeDeltaDictionary.refresh_outline(xml, orgSize, graphic);
                return;
            }
            ConcreteResizeDeltaDictionary.resize_text(xml, orgSize, graphic);
        };

        private ConcreteResizeCompletDictionary()
        {
            this.Add(RectangleGraphic.TypeName, ConcreteResizeDeltaDictionary.refresh_outline);
            this.Add(EllipseGraphic.TypeName, ConcreteResizeDeltaDictionary.refresh_outline);
            this.Add(StarGraphic.TypeName, ConcreteResizeDeltaDictionary.refresh_outline);
            this.Add(PolygonGraphic.TypeName, ConcreteResizeDeltaDictionary.refresh_outline);
            this.Add(ImageGraphic.TypeName, ConcreteResizeDeltaDictionary.refresh_outline);
            this.Add(CurveGraphic.TypeName, complete_curve);
            this.Add(TextGraphic.TypeName, complete_text);
        }
    }
}
